using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankDatabase : ScriptableObject
{
	public class Result
	{
		public int rank;
		public bool wasMaxedOut;
	}

	public Result GetRank(int medals, int maxRank) { throw new NotImplementedException(); }
	public int GetMedalsToReachRank(int rank) { throw new NotImplementedException(); }
	public bool IsRankResultMaxedOut(Result result) { throw new NotImplementedException(); }
}
