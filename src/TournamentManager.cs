/*
 * Tracks the player's best local score plus cached standings for the current and the previous
 * tournament. All three are stored as JSON in secured player prefs so they survive restarts.
 * SubmitScore updates the cached active standings at once and marks the score unsent;
 * SubmitLocalScoreCr uploads it through the cloud client and marks it sent only if no higher score
 * arrived in the meantime. Server fetches replace the cached standings, put back an unsent local
 * best, and fetch the previous tournament's results when the tournament id changes. A user change
 * refreshes everything, or clears both cached tournaments when no valid user remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TournamentManager
{
    private const string PREFS_LOCAL_SCORE      = "TournamentManagerLocalScore";
    private const string PREFS_ACTIVE_TOURNAMENT    = "TournamentManagerActiveTournament";
    private const string PREFS_LAST_TOURNAMENT      = "TournamentManagerLastTournament";
    
	#region Fields

    private CloudClient cloudClient;

    private LocalScore localScore;
    
    private TournamentState activeTournament;
    
    private TournamentState lastTournament;

	#endregion

	#region Constructors

    public TournamentManager(CloudClient cloudClient)
	{
        this.cloudClient = cloudClient;
        
        // Each persisted getter returns a new default object when nothing is stored, so these
        // fields start non-null.
        this.localScore = this.PersistedLocalScore;
        this.activeTournament = this.PersistedActiveTournament;
        this.lastTournament = this.PersistedLastTournament;
        
        cloudClient.UserChanged += this.UserChangedHandler;
	}

	#endregion

    public event Action ActiveTournamentChanged;
    
    public event Action LastTournamentDataAvailable;

    ~TournamentManager()
    {
        this.cloudClient.UserChanged -= this.UserChangedHandler;
    }

    private bool IsError(object error)
    {
        if (error != null)
        {
            return true;
        }
        
        return false;
    }

    private void UserChangedHandler(CloudUser user)
    {
        if (this.cloudClient.HasValidUser)
        {
            // The three coroutines run independently and may finish in any order. Each one writes
            // the shared fields and persists them.
            FiberCtrl.Pool.Run(this.UpdateActiveTournamentCr(), false);
            FiberCtrl.Pool.Run(this.UpdateLastTournamentCr(), false);
            FiberCtrl.Pool.Run(this.SubmitLocalScoreCr(), false);
        }
        else
        {
            // Empty states replace the old data rather than null, so Scores can still be iterated.
            // Persisting null stores an empty string, which reads back as a default state.
            this.activeTournament = new TournamentState();
            this.PersistedActiveTournament = null;
            
            this.lastTournament = new TournamentState();
            this.PersistedLastTournament = null;
        }
    }

    // Submit score for upload to highscore server.
    public void SubmitVideoIdForScore(int score, int videoId)
    {
		// Null when no user is signed in or the user has no entry in the cached standings.
		CloudScore cachedActiveTournamentScore = this.cloudClient.HasValidUser
									? this.GetActiveTournamentScore(this.cloudClient.CachedMe.CloudId)
									: null;
		
		// A video id is attached only to the score already held locally, and only if it is not
		// below the cloud entry. For example, local 500, cloud 450 and score 500 sets the video
		// id.
		if (this.localScore.Score == score)
		{   
            if (cachedActiveTournamentScore == null || score >= cachedActiveTournamentScore.Score)			
            {    		
                this.localScore.VideoId = videoId;
                // Marked unsent so the same score is uploaded again with its video id.
                this.localScore.SubmittedToCloud = false;
                this.PersistedLocalScore = this.localScore;
            }
		}

        // Tries to upload even when nothing changed; SubmitLocalScoreCr does nothing if the score
        // is already marked sent.
        if (this.cloudClient.HasValidUser)
        {
            FiberCtrl.Pool.Run(this.SubmitLocalScoreCr(), false);
        }
    }
    
    // Submit score for upload to highscore server.
    public void SubmitScore(int score)
    {
		CloudScore cachedActiveTournamentScore = this.cloudClient.HasValidUser
									? this.GetActiveTournamentScore(this.cloudClient.CachedMe.CloudId)
									: null;

        // Both checks are strict. For example, with local 300 and cloud 400, a score of 350 passes
        // the first check but fails the second, so nothing is stored.
        if (score > this.localScore.Score) // If this score is higher than last submitted score, save it in persistent cache.
        {
            if (cachedActiveTournamentScore == null || score > cachedActiveTournamentScore.Score)            
            {              
			    if (cachedActiveTournamentScore != null)
			    {
                    cachedActiveTournamentScore.Score = score;

                    // Sorted highest first, the order GetFirstFriendScoreBetterThan relies on.
                    this.activeTournament.Scores.Sort(delegate(CloudScore x, CloudScore y)
                    {
                        return y.Score.CompareTo(x.Score);
                    });
                     
                    this.PersistedActiveTournament = this.activeTournament;
			    }
                else if (this.cloudClient.HasValidUser)
                {                    	
				    cachedActiveTournamentScore = new CloudScore();
				    cachedActiveTournamentScore.Score = score;
				    cachedActiveTournamentScore.UserId = this.cloudClient.CachedMe.CloudId;

				    this.activeTournament.Scores.Add(cachedActiveTournamentScore);

                    this.activeTournament.Scores.Sort(delegate(CloudScore x, CloudScore y)
                    {
                        return y.Score.CompareTo(x.Score);
                    });
                     
                    this.PersistedActiveTournament = this.activeTournament;   
                }
                    
			    this.localScore.Score = score;
			    // A new best clears any video id attached to the previous score.
			    this.localScore.VideoId = 0;
			    this.localScore.SubmittedToCloud = false;
			    this.PersistedLocalScore = this.localScore;  
            }
        }

        if (this.cloudClient.HasValidUser)
        {
            FiberCtrl.Pool.Run(this.SubmitLocalScoreCr(), false);
        }
    }

    // Submit cached high score to server.
    public IEnumerator SubmitLocalScoreCr()
    {
        // Only submit score if score is new.
        if (!this.localScore.SubmittedToCloud)
        {
            // Values saved before the upload, so a change to localScore during the request can be
            // detected afterwards.
            int cachedScore = this.localScore.Score;
            int cachedVideoId = this.localScore.VideoId;

            object error = null;

            IEnumerator e = this.cloudClient.SubmitScore(cachedScore,
                                                   cachedVideoId,
                                                   delegate (object err,
                                                             CloudScore updatedCloudScore,
                                                             int tournamentId,
                                                             int tournamentEndInSeconds,
                                                             DateTime utcReceived) {

                // Keep the error so the submit is aborted if it failed.
                error = err;

                if (err == null)
                {
                    
                    // With the same tournament id, only the user's cached entry is raised. A
                    // different id replaces the whole standings with just the returned score.
                    if (tournamentId == this.activeTournament.TournamentId)
                    {
                        // Update the cached score if the server score was higher.
                        CloudScore cachedActiveTournamentScore = this.GetActiveTournamentScore(updatedCloudScore.UserId);
                        // If the cached standings have no entry for this user, nothing is added
                        // here.
                        if ( cachedActiveTournamentScore != null &&
                            updatedCloudScore.Score > cachedActiveTournamentScore.Score)
                        {
                            cachedActiveTournamentScore.Score = updatedCloudScore.Score;
                            this.PersistedActiveTournament = this.activeTournament;
                        }
                    }
                    else
                    {      
                        List<CloudScore> scores = new List<CloudScore>();
                        scores.Add(updatedCloudScore);
                        
                        this.SetActiveTournamentData(scores, tournamentId, tournamentEndInSeconds, utcReceived);
                        
                        // The tournament id changed, so the previous tournament's results are
                        // fetched.
                        FiberCtrl.Pool.Run(this.UpdateLastTournamentCr(), false);			
                    }
                   
                    // Scheduled after every successful upload. The time is the receive time plus
                    // the seconds remaining, as Unix seconds.
                    LocalNotificationManager.Schedule("tournamentEnded", new LocalNotificationManager.Notification
                    {
                        WhenEpochSeconds = this.activeTournament.UtcEndTime.ToUtcEpoch(),
                        AlertBody = Language.Get("TOURNAMENT_CLAIM"),
                        AlertAction = Language.Get("CLAIM_NOW"),
                        BadgeCount = 1
                    });
                }});
            
            // Drives the cloud client's enumerator by hand and passes each yielded value up, so
            // the caller's scheduler waits on it.
            while (e.MoveNext())
            {
                yield return e.Current;
            }

            // SubmittedToCloud stays false, so a later call retries the upload.
            if (this.IsError(error))
            {
                // abort if submit failed
                yield break;   
            }
            
            // Success! Higher score could have uploaded in the meantime, so dont mark as submitted for safety.
            if (cachedScore == this.localScore.Score)
            {
                this.localScore.SubmittedToCloud = true;
                this.PersistedLocalScore = this.localScore;
            }
        }
    }

    // Fetch tournament info from server.
    public IEnumerator UpdateActiveTournamentCr()
    {
        // Store tournament id in case it's changed when we get data.
        int lastActiveTournamentId = this.activeTournament.TournamentId;
        
        IEnumerator e = this.cloudClient.GetScores(delegate (object err,
                                                              List<CloudScore> scores,
                                                              int tournamentId,
                                                              int tournamentEndInSeconds,
                                                              DateTime utcReceived) {
            if (err == null)
            { 
                // The server list replaces the cached one first; the local adjustments below then
                // act on it.
                this.activeTournament.Scores = scores;
                                
                // Keep the local best score in the list if it has not been submitted yet.
                if (!this.localScore.SubmittedToCloud)
                {
					if (this.cloudClient.HasValidUser)
					{
						CloudScore ownActiveTournamentScore = this.GetActiveTournamentScore(this.cloudClient.CachedMe.CloudId);
						if (ownActiveTournamentScore != null)
						{
							// For example, server 200 and unsent local 350 raise the entry to 350
							// and re-sort the list.
							if (this.localScore.Score > ownActiveTournamentScore.Score)             
							{ 	
								 ownActiveTournamentScore.Score = this.localScore.Score;
								
								this.activeTournament.Scores.Sort(delegate(CloudScore x, CloudScore y)
								{
									return y.Score.CompareTo(x.Score);
								});
							}
						}
						else // Probably deleted, add the local score.
						{
							// The user has no entry in the server list, so one is created from the
							// unsent local score.
							ownActiveTournamentScore = new CloudScore();
							ownActiveTournamentScore.Score = this.localScore.Score;
							ownActiveTournamentScore.UserId = this.cloudClient.CachedMe.CloudId;
							
							this.activeTournament.Scores.Add(ownActiveTournamentScore);
							
							this.activeTournament.Scores.Sort(delegate(CloudScore x, CloudScore y)
							{
								return y.Score.CompareTo(x.Score);
							});
						}
					}
                }
                else // Score submitted, check if login has changed to fetch old score.
                {
					if (this.cloudClient.HasValidUser)
					{
						CloudScore cachedActiveTournamentScore = this.GetActiveTournamentScore(this.cloudClient.CachedMe.CloudId);
						if (cachedActiveTournamentScore != null)
						{
							// The local best is only ever lowered to the server value, e.g. local
							// 500 and server 300 gives 300. With no server entry, it resets to 0.
							// SubmittedToCloud is left true.
							if (this.localScore.Score > cachedActiveTournamentScore.Score)
							{
								this.localScore.Score = cachedActiveTournamentScore.Score;
								this.PersistedLocalScore = this.localScore;
							}
						}
						else
						{
							this.localScore.Score = 0;
							this.localScore.VideoId = 0;
							this.PersistedLocalScore = this.localScore;
						}
					}
                }
                  
                // Scores is already the adjusted list. This call sets id and timing, persists, and
                // raises ActiveTournamentChanged.
                this.SetActiveTournamentData(this.activeTournament.Scores, tournamentId, tournamentEndInSeconds, utcReceived);
                
                // Assume tournament has ended if tournament id changed. (We got data from the previous tournament).
                if (lastActiveTournamentId != tournamentId)
                {
                    // The id being compared was read before the request, so this is a change
                    // reported by this fetch.
                    FiberCtrl.Pool.Run(this.UpdateLastTournamentCr(), false);
                }
            }
        });
        
        while (e.MoveNext())
        {
            yield return e.Current;
        }
    }

    private void SetActiveTournamentData(List<CloudScore> scores, int tournamentId, int tournamentEndInSeconds, DateTime utcReceived)
    {
        this.activeTournament.Scores = scores;
        this.activeTournament.TournamentId = tournamentId;
        this.activeTournament.EndsInSeconds = tournamentEndInSeconds;
        this.activeTournament.UtcReceived = utcReceived;
        
        this.PersistedActiveTournament = this.activeTournament;
    }

    public IEnumerator UpdateLastTournamentCr()
    {
        // Read before the request so the callback compares against the id held when the fetch
        // began.
        int lastTournamentId = this.lastTournament.TournamentId;
        
        IEnumerator e = this.cloudClient.GetLastScores(delegate (object err,
                                                                 List<CloudScore> scores,
                                                                 int tournamentId,
                                                                 int tournamentEndInSeconds,
                                                                 DateTime utcReceived) {
            if (err == null)
            {
                // Set scores if probably connected to the right tournament.
                if (scores.Count > 0 && tournamentId != lastTournamentId)
                {   
                    this.SetLastTournamentData(scores, tournamentId, tournamentEndInSeconds, utcReceived);
                }
            }
        });
        
        while (e.MoveNext())
        {
            yield return e.Current;
        }

    }

    private void SetLastTournamentData(List<CloudScore> scores, int tournamentId, int tournamentEndInSeconds, DateTime utcReceived)
    {
        this.lastTournament.Scores = scores;
        this.lastTournament.TournamentId = tournamentId;
        this.lastTournament.EndsInSeconds = tournamentEndInSeconds;
        this.lastTournament.UtcReceived = utcReceived;
        
        this.PersistedLastTournament = this.lastTournament;
        
        // LastTournamentDataAvailable fires only when there are scores to show.
        if (scores.Count > 0)
        {
            this.OnLastTournamentDataAvailable();
        }
    }

    public CloudScore GetActiveTournamentScore()
    {
        if (this.cloudClient.HasValidUser)
        {
            return this.GetActiveTournamentScore(this.cloudClient.CachedMe.CloudId);
        }
        
        return null;
    }

    public CloudScore GetActiveTournamentScore(string userId)
    {
        // Linear search returns the first entry for the user, or null when there is none.
        foreach (CloudScore score in this.activeTournament.Scores)
        {
            if (score.UserId == userId)
            {
                return score;
            }
        }
        
        return null;
    }

    public LocalScore LocalScore
    {
        get
        {
            return this.localScore;
        }
    }

    private bool IsOwnScore(CloudScore score) 
	{
		// With no cached user, no score counts as the player's own.
		return this.cloudClient.CachedMe != null && score.UserId == this.cloudClient.CachedMe.CloudId;
	}

    // sorted list, order by score highest first, so the last better score is the nearest one
    public CloudScore GetFirstFriendScoreBetterThan (int score)
    {
        // With Scores sorted highest first, the last match is the lowest score still above the
        // input. For example, scores 900, 700 and 500 with input 600 return 700. The player's own
        // entry is skipped.
        CloudScore better = null;
        foreach (var netScore in this.activeTournament.Scores)
        {
            if (netScore.Score > score && !this.IsOwnScore(netScore))
            {
                better = netScore;
            }
        }

        return better;
    }

    public TournamentState ActiveTournament
    {
        get
        {
            return this.activeTournament;
        }
    }
    
    public TournamentState LastTournament
    {
        get
        {
            return this.lastTournament;
        }
    }

    public void ClearLastTournament()
    {
        this.lastTournament = new TournamentState();
        // Persisting null writes an empty string, so a restart also starts with a default state.
        this.PersistedLastTournament = null;
    }

    private void OnActiveTournamentChanged()
    {
        if (this.ActiveTournamentChanged != null)
        {
            this.ActiveTournamentChanged();
        }
    }
    
    private void OnLastTournamentDataAvailable()
    {
        if (this.LastTournamentDataAvailable != null)
        {
            this.LastTournamentDataAvailable();
        }
    }

    #region Persistence

    private LocalScore PersistedLocalScore
    {
        get
        {
            string json = TactilePlayerPrefs.GetSecuredString(PREFS_LOCAL_SCORE, string.Empty);
            // Nothing stored reads as an empty string, which gives a fresh LocalScore.
            if (json.Length > 0)
            {                
                return JsonSerializer.HashtableToObject<LocalScore>(json.hashtableFromJson());
            }
            
            return new LocalScore();
        }
        set
        {   
            if (value != null)
            {               
                TactilePlayerPrefs.SetSecuredString(PREFS_LOCAL_SCORE, JsonSerializer.ObjectToHashtable(value).toJson());
            }
            else
            { 
                // An empty string reads back through the getter as a default LocalScore.
                TactilePlayerPrefs.SetSecuredString(PREFS_LOCAL_SCORE, "");
            }
        }
    }

    private TournamentState PersistedActiveTournament
    {
        get
        {
            string json = TactilePlayerPrefs.GetSecuredString(PREFS_ACTIVE_TOURNAMENT, string.Empty);
            if (json.Length > 0)
            {
                return JsonSerializer.HashtableToObject<TournamentState>(json.hashtableFromJson());
            }
            
            return new TournamentState();
        }
        set
        {   
            if (value != null)
            {               
                TactilePlayerPrefs.SetSecuredString(PREFS_ACTIVE_TOURNAMENT, JsonSerializer.ObjectToHashtable(value).toJson());
            }
            else
            { 
                TactilePlayerPrefs.SetSecuredString(PREFS_ACTIVE_TOURNAMENT, "");
            }
            
            // Fires on every write, including null and writes where no value changed.
            this.OnActiveTournamentChanged();
        }
    }

    private TournamentState PersistedLastTournament
    {
        get
        {
            string json = TactilePlayerPrefs.GetSecuredString(PREFS_LAST_TOURNAMENT, string.Empty);
            if (json.Length > 0)
            {                            
                return JsonSerializer.HashtableToObject<TournamentState>(json.hashtableFromJson());
            }
            
            return new TournamentState();
        }
        set
        {   
            if (value != null)
            {               
                // Unlike the active tournament, writing here raises no event;
                // SetLastTournamentData raises its own.
                TactilePlayerPrefs.SetSecuredString(PREFS_LAST_TOURNAMENT, JsonSerializer.ObjectToHashtable(value).toJson());
            }
            else
            { 
                TactilePlayerPrefs.SetSecuredString(PREFS_LAST_TOURNAMENT, "");
            }
        }
    }

    #endregion
    
    /// <summary>
    /// Serialized with short JSON keys. UtcEndTime has no key and is computed again after loading.
    /// </summary>
    public class TournamentState
    {
        public TournamentState()
        {
            Scores = new List<CloudScore>();
        }
        
        [JsonSerializable("t")]
        public int TournamentId { get; set; }
        
        [JsonSerializable("sc", JsonOption.Container, typeof(CloudScore))]
        public List<CloudScore> Scores { get; set; }
        
        [JsonSerializable("e")]
        public int EndsInSeconds { get; set; }
        
        // set when we receive the request
        [JsonSerializable("r")]
        public DateTime UtcReceived { get; set; }
        
        // calculated with UtcReceived + EndsInSeconds
        public DateTime UtcEndTime
        {
            get
            {
                // For example, received at 12:00 UTC with EndsInSeconds 3600 gives an end time of
                // 13:00 UTC.
                return UtcReceived + TimeSpan.FromSeconds(EndsInSeconds);
            }
        }
    }
}
