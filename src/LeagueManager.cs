using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueManager
{
	public enum LeagueType
	{
		Junior,
		Bronze,
		Silver,
		Gold,
	}

	public class LeagueState
	{
		public LeagueType LeagueType { get; set; }
		public List<CloudScore> Scores { get; set; }
		public List<CloudUser> Users { get; set; }
		public bool IsValid { get { throw new NotImplementedException(); } }
		public DateTime UtcEndTime { get { throw new NotImplementedException(); } }
	}

	public event Action ActiveLeagueChanged;
	public event Action LastLeagueDataAvailable;

	public LeagueManager(CloudClient cloudClient) { throw new NotImplementedException(); }

	public LeagueState ActiveLeague { get; private set; }
	public LeagueState LastLeague { get; private set; }

	public void ClearLastLeague() { throw new NotImplementedException(); }
	public CloudScore GetActiveLeagueScore(string cloudId) { throw new NotImplementedException(); }
	public bool IsOwnScore(CloudScore score) { throw new NotImplementedException(); }
	public IEnumerator SubmitLocalScoreCr() { throw new NotImplementedException(); }
	public IEnumerator UpdateActiveLeagueCr() { throw new NotImplementedException(); }
}
