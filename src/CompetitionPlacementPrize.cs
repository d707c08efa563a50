/// <summary>
/// The coins and bucks one placement wins, as CompetitionPrizeTier lists them.
/// </summary>
public class CompetitionPlacementPrize
{
	[JsonSerializable("coins")]
	public int Coins { get; set; }

	[JsonSerializable("bucks")]
	public int Bucks { get; set; }
}
