/*
 * Counts runs toward participation rewards and records which run has been claimed, with both
 * values serialized as JSON fields. Reward definitions come from a handler supplied through
 * Initialize, which must run before Rewards, MarkRun or the other queries, because they all invoke
 * it. Each definition's state is judged against this manager, and new runs stop counting while any
 * reward needs claiming.
 */
using System.Collections.Generic;

[System.Serializable]
public class ParticipationRewardManager
{
    public delegate List<ParticipationRewardDefinition> GetRewardsHandler();
    private GetRewardsHandler getRewardsHandler;

    public ParticipationRewardManager()
	{
	}
	
	public void Initialize(GetRewardsHandler getRewardsHandler)
	{
		this.getRewardsHandler = getRewardsHandler;
	}

	[JsonSerializable("runs")]
	public int Runs {
		get;
		set;
	}
	public void MarkRun()
	{
		// If there is something that needs claiming, do nothing.
		if (this.IsThereAnythingThatNeedsClaiming())
		{
			return;
		}

		this.Runs ++;
	}

	[JsonSerializable("claimedRun")]
	public int ClaimedRun
	{
		get;
		set;
	}

    public event System.Action<ParticipationRewardManager> ClaimingChanged;

    public void SetClaimedRun(int runs)
	{
		this.ClaimedRun = runs;
		if (ClaimingChanged != null)
		{
			ClaimingChanged(this);
		}
	}

    public void Reset()
    {
        // Zeroes both counters without raising ClaimingChanged.
        this.Runs = 0;
        this.ClaimedRun = 0;
    }

    public List<ParticipationRewardDefinition> Rewards
    {
        get 
        { 
            return getRewardsHandler();
        }
    }

    public int GetMaxRuns()
	{
		List<ParticipationRewardDefinition> rewards = this.Rewards;
		// Returns the highest RunCount among the rewards, so run counts of 3, 7 and 5 give 7, and
		// a null or empty list gives 0.
		if (rewards == null)
		{
			return 0;
		}
		
		int runCount = 0;
		
		for (int i = 0; i < rewards.Count; i ++)
		{
			ParticipationRewardDefinition reward = rewards[i];
			
			if (reward.RunCount > runCount)
			{
				runCount = reward.RunCount;
			}
		}
		
		return runCount;
	}

	public bool IsThereAnythingThatNeedsClaiming()
	{
		List<ParticipationRewardDefinition> rewards = this.Rewards;
		if (rewards == null)
		{
			return false;
		}
		
		for (int i = 0; i < rewards.Count; i ++)
		{
			ParticipationRewardDefinition reward = rewards[i];

			if (reward.GetState(this) == ParticipationRewardDefinition.State.NeedsClaiming)
			{
				return true;
			}
		}

		return false;
	}
}
