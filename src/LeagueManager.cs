using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Tracks the player's best score for the running league period and the standings of the player's
/// league now and in the last period, stored as JSON in secured player prefs like the tournament.
/// A league is one tier of players in one period; the server names the tier by the league id.
/// </summary>
public class LeagueManager
{
	private const string PREFS_LOCAL_SCORE = "LeagueManagerLocalScore";
	private const string PREFS_ACTIVE_LEAGUE = "LeagueManagerActiveLeague";
	private const string PREFS_LAST_LEAGUE = "LeagueManagerLastLeague";

	public enum LeagueType
	{
		Junior,
		Bronze,
		Silver,
		Gold,
	}

	private CloudClient cloudClient;
	private LocalScore localScore;
	private LeagueState activeLeague;
	private LeagueState lastLeague;

	public LeagueManager(CloudClient cloudClient)
	{
		this.cloudClient = cloudClient;
		this.localScore = Load<LocalScore>(PREFS_LOCAL_SCORE);
		this.activeLeague = Load<LeagueState>(PREFS_ACTIVE_LEAGUE);
		this.lastLeague = Load<LeagueState>(PREFS_LAST_LEAGUE);
		
		cloudClient.UserChanged += this.UserChangedHandler;
	}

	public event Action ActiveLeagueChanged;
	public event Action LastLeagueDataAvailable;

	public LeagueState ActiveLeague { get { return this.activeLeague; } }
	public LeagueState LastLeague { get { return this.lastLeague; } }

	private void UserChangedHandler(CloudUser user)
	{
		if (this.cloudClient.HasValidUser)
		{
			FiberCtrl.Pool.Run(this.UpdateActiveLeagueCr(), false);
			FiberCtrl.Pool.Run(this.UpdateLastLeagueCr(), false);
			FiberCtrl.Pool.Run(this.SubmitLocalScoreCr(), false);
		}
		else
		{
			this.lastLeague = new LeagueState();
			Save(PREFS_LAST_LEAGUE, this.lastLeague);
			this.SetActiveLeague(new LeagueState());
		}
	}

	/// <summary>
	/// Keeps a run's score when it beats the local best and the cached league entry, shows it in the
	/// cached standings at once, and submits it when a user exists.
	/// </summary>
	public void SubmitScore(int score)
	{
		CloudScore own = this.GetOwnScore();
		if (score > this.localScore.Score && (own == null || score > own.Score))
		{
			this.localScore.Score = score;
			this.localScore.SubmittedToCloud = false;
			Save(PREFS_LOCAL_SCORE, this.localScore);
			
			if (own != null)
			{
				own.Score = score;
				this.SetActiveLeague(this.activeLeague);
			}
		}
		
		if (this.cloudClient.HasValidUser)
		{
			FiberCtrl.Pool.Run(this.SubmitLocalScoreCr(), false);
		}
	}

	public IEnumerator SubmitLocalScoreCr()
	{
		if (this.localScore.SubmittedToCloud || this.localScore.Score == 0 || !this.cloudClient.HasValidUser)
		{
			yield break;
		}
		
		int cachedScore = this.localScore.Score;
		CloudInterface.LeagueSubmitScoreResponse response = new CloudInterface.LeagueSubmitScoreResponse();
		yield return this.cloudClient.CloudInterface.LeagueSubmitScore(this.cloudClient.CachedMe.CloudId, cachedScore, this.localScore.VideoId, response);
		if (response.error != null)
		{
			yield break;
		}
		
		// A score that joins a league, or lands in a new period, needs the league's standings.
		CloudScore own = this.GetOwnScore();
		if (own == null || response.PeriodId != this.activeLeague.PeriodId || response.LeagueId != this.activeLeague.LeagueId)
		{
			FiberCtrl.Pool.Run(this.UpdateActiveLeagueCr(), false);
		}
		else if (response.Score.Score > own.Score)
		{
			own.Score = response.Score.Score;
			this.SetActiveLeague(this.activeLeague);
		}
		
		// A higher score may have come in meanwhile; it stays unsent.
		if (cachedScore == this.localScore.Score)
		{
			this.localScore.SubmittedToCloud = true;
			Save(PREFS_LOCAL_SCORE, this.localScore);
		}
	}

	/// <summary>
	/// Fetches the user's league. An unsent local best is kept in the standings; once sent, the
	/// server's score is authoritative.
	/// </summary>
	public IEnumerator UpdateActiveLeagueCr()
	{
		CloudInterface.LeagueGetScoresResponse response = new CloudInterface.LeagueGetScoresResponse();
		if (this.cloudClient.HasValidUser)
		{
			yield return this.cloudClient.CloudInterface.LeagueGetScores(this.cloudClient.CachedMe.CloudId, response);
		}
		else if (this.cloudClient.HasValidDevice)
		{
			// Without a user the device is shown the league its best score of the period belongs to.
			yield return this.cloudClient.CloudInterface.LeagueGetScoresForScore(this.localScore.Score, response);
		}
		if (response.data == null)
		{
			yield break;
		}
		
		int lastPeriodId = this.activeLeague.PeriodId;
		LeagueState league = FromResponse(response);
		this.activeLeague = league;
		
		CloudScore own = this.GetOwnScore();
		if (own != null && !this.localScore.SubmittedToCloud && this.localScore.Score > own.Score)
		{
			own.Score = this.localScore.Score;
		}
		else if (this.localScore.SubmittedToCloud && (own == null || own.Score < this.localScore.Score))
		{
			// A new period, or another account: the local best follows the server.
			this.localScore.Score = own != null ? own.Score : 0;
			Save(PREFS_LOCAL_SCORE, this.localScore);
		}
		this.SetActiveLeague(league);
		
		if (lastPeriodId != league.PeriodId && this.cloudClient.HasValidUser)
		{
			FiberCtrl.Pool.Run(this.UpdateLastLeagueCr(), false);
		}
	}

	private IEnumerator UpdateLastLeagueCr()
	{
		int lastPeriodId = this.lastLeague.PeriodId;
		CloudInterface.LeagueGetScoresResponse response = new CloudInterface.LeagueGetScoresResponse();
		yield return this.cloudClient.CloudInterface.LeagueGetLastScores(this.cloudClient.CachedMe.CloudId, response);
		if (response.data == null || response.Scores.Count == 0 || response.PeriodId == lastPeriodId)
		{
			yield break;
		}
		
		this.lastLeague = FromResponse(response);
		Save(PREFS_LAST_LEAGUE, this.lastLeague);
		if (this.LastLeagueDataAvailable != null)
		{
			this.LastLeagueDataAvailable();
		}
	}

	public void ClearLastLeague()
	{
		this.lastLeague = new LeagueState();
		Save(PREFS_LAST_LEAGUE, this.lastLeague);
	}

	public CloudScore GetActiveLeagueScore(string cloudId)
	{
		return this.activeLeague.Scores.Find(score => score.UserId == cloudId);
	}

	public bool IsOwnScore(CloudScore score)
	{
		return this.cloudClient.CachedMe != null && score.UserId == this.cloudClient.CachedMe.CloudId;
	}

	private CloudScore GetOwnScore()
	{
		return this.cloudClient.HasValidUser ? this.GetActiveLeagueScore(this.cloudClient.CachedMe.CloudId) : null;
	}

	/// <summary>
	/// Sorts the standings, highest first, stores them and raises ActiveLeagueChanged.
	/// </summary>
	private void SetActiveLeague(LeagueState league)
	{
		league.Scores.Sort((x, y) => y.Score.CompareTo(x.Score));
		this.activeLeague = league;
		Save(PREFS_ACTIVE_LEAGUE, league);
		if (this.ActiveLeagueChanged != null)
		{
			this.ActiveLeagueChanged();
		}
	}

	private static LeagueState FromResponse(CloudInterface.LeagueGetScoresResponse response)
	{
		return new LeagueState { Scores = response.Scores, Users = response.Users, PeriodId = response.PeriodId, LeagueId = response.LeagueId, EndsInSeconds = response.LeagueEndsInSeconds, UtcReceived = DateTime.UtcNow };
	}

	private static T Load<T>(string key) where T : new()
	{
		string json = TactilePlayerPrefs.GetSecuredString(key, string.Empty);
		return json.Length > 0 ? JsonSerializer.HashtableToObject<T>(json.hashtableFromJson()) : new T();
	}

	private static void Save(string key, object value)
	{
		TactilePlayerPrefs.SetSecuredString(key, JsonSerializer.ObjectToHashtable(value).toJson());
	}

	/// <summary>
	/// The short JSON keys are what is stored in prefs. A league id below 0 means the player has no
	/// league in the period.
	/// </summary>
	public class LeagueState
	{
		public LeagueState()
		{
			this.Scores = new List<CloudScore>();
			this.Users = new List<CloudUser>();
			this.LeagueId = -1;
		}

		[JsonSerializable("p")]
		public int PeriodId { get; set; }

		[JsonSerializable("l")]
		public int LeagueId { get; set; }

		[JsonSerializable("sc", JsonOption.Container, typeof(CloudScore))]
		public List<CloudScore> Scores { get; set; }

		[JsonSerializable("u", JsonOption.Container, typeof(CloudUser))]
		public List<CloudUser> Users { get; set; }

		[JsonSerializable("e")]
		public int EndsInSeconds { get; set; }

		[JsonSerializable("r")]
		public DateTime UtcReceived { get; set; }

		public LeagueType LeagueType { get { return (LeagueType)this.LeagueId; } }

		public bool IsValid { get { return this.LeagueId >= 0; } }

		public DateTime UtcEndTime { get { return this.UtcReceived + TimeSpan.FromSeconds(this.EndsInSeconds); } }
	}
}
