using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompetitionPrizeTier
{
	[JsonSerializable("maxOpponents")]
	public int MaxOpponents { get; set; }

	[JsonSerializable("placements", JsonOption.Container, typeof(CompetitionPlacementPrize))]
	public List<CompetitionPlacementPrize> Placements { get; set; }

	public CompetitionPlacementPrize GetPlacementPrize(int placement) { throw new NotImplementedException(); }
}
