using System.Collections.Generic;

public class CompetitionPrizeTier
{
	[JsonSerializable("maxOpponents")]
	public int MaxOpponents { get; set; }

	[JsonSerializable("placements", JsonOption.Container, typeof(CompetitionPlacementPrize))]
	public List<CompetitionPlacementPrize> Placements { get; set; }

	/// <summary>
	/// Index 0 is the winner's prize; a placement past the list wins nothing (null).
	/// </summary>
	public CompetitionPlacementPrize GetPlacementPrize(int index)
	{
		return index >= 0 && index < this.Placements.Count ? this.Placements[index] : null;
	}
}
