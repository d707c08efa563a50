using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranks are zero-based; medalsPerRank[r] medals lead from rank r to r + 1, and its last entry
/// holds for every higher rank.
/// </summary>
public class RankDatabase : ScriptableObject
{
	public class Result
	{
		public int rank;
		public bool wasMaxedOut;
	}

	public List<int> medalsPerRank;

	/// <summary>
	/// The rank the medals reach, capped at maxRank; wasMaxedOut tells that the cap was reached.
	/// </summary>
	public Result GetRank(int medals, int maxRank)
	{
		int rank = 0;
		while (rank < maxRank && this.GetMedalsToReachRank(rank + 1) <= medals)
		{
			rank++;
		}
		return new Result { rank = rank, wasMaxedOut = rank >= maxRank };
	}

	public int GetMedalsToReachRank(int rank)
	{
		int medals = 0;
		for (int i = 0; i < rank; i++)
		{
			medals += this.medalsPerRank[Mathf.Min(i, this.medalsPerRank.Count - 1)];
		}
		return medals;
	}

	public bool IsRankResultMaxedOut(Result result)
	{
		return result.wasMaxedOut;
	}
}
