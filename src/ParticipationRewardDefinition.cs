/// <summary>
/// JSON-mapped reward granted after a number of runs; GetState compares the manager's Runs and
/// ClaimedRun against RunCount. For example, RunCount 5 gives NotReached at 4 runs, NeedsClaiming
/// at 5 runs with ClaimedRun 3, and Claimed once ClaimedRun is 5 or more.
/// </summary>
public class ParticipationRewardDefinition {
	public ParticipationRewardDefinition() {
	}
	
	[JsonSerializable("runCount")]
	public int RunCount 
	{
		get; set;
	}	
	
	[JsonSerializable("coinPrize")]
	public int CoinPrize 
	{
		get; set;
	}	
	
	[JsonSerializable("bucksPrize")]
	public int BucksPrize 
	{
		get; set;
	}	
	
	public ParticipationRewardDefinition.State GetState(ParticipationRewardManager manager) {
		if (manager.Runs < this.RunCount) {
			return ParticipationRewardDefinition.State.NotReached;
		}
		return (manager.ClaimedRun < this.RunCount ? ParticipationRewardDefinition.State.NeedsClaiming : ParticipationRewardDefinition.State.Claimed);
	}
	
	public enum State : int
	{
		NotReached,
		NeedsClaiming,
		Claimed
	}
}
