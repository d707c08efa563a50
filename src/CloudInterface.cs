/*
 * Builds nested Hashtable payloads for game-server endpoints covering friends, tournaments,
 * leagues and a special event, and hands each one to the base class's StartRequest with an
 * endpoint path, an auth mode and the caller's Response object. User-scoped calls put the user id
 * under a "context" table and use AuthMode.User; lookups by score or league id, and the
 * special-event calls, use AuthMode.Device. The nested Response subclasses read typed values back
 * out of the inherited data table, turning JSON arrays of tables into CloudUser or CloudScore
 * lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class CloudInterface : CloudInterfaceBase
{
	/// <summary>
	/// Response wrapper whose Friends property builds a new list on every read by converting each
	/// table in data["friends"].
	/// </summary>
	public class FriendsAndUserSettingsResponse : Response
	{
		public List<CloudUser> Friends
		{
			get
			{
				List<CloudUser> friends = new List<CloudUser>();
				// The local name hides the inherited field, so the field is reached through
				// this.data. The cast throws if "friends" is missing or not an ArrayList.
				ArrayList data = (ArrayList)this.data["friends"];
				foreach(Hashtable friend in data)
				{
					friends.Add( JsonSerializer.HashtableToObject<CloudUser>( friend ) );
				}
				return friends;
			}
		}
	}
	
	public class TournamentSubmitScoreResponse : Response
	{
		public CloudScore Score
		{
			get
			{
				return JsonSerializer.HashtableToObject<CloudScore>( (Hashtable)data["score"] );
			}
		}
		public int TournamentId
		{
			get
			{
				// The cast through double means the stored value must be a boxed double, or an
				// InvalidCastException is thrown. The int cast truncates toward zero, so 12.9
				// becomes 12.
				return (int)((double)data["tournamentId"]);
			}
		}
		public int TournamentEndsInSeconds
		{
			get
			{
				return (int)((double)data["ends"]);
			}
		}
	}

	/// <summary>
	/// Same numeric fields as TournamentSubmitScoreResponse, plus the score list rebuilt from
	/// data["scores"] on each read.
	/// </summary>
	public class TournamentGetScoresResponse : Response
	{
		public List<CloudScore> Scores
		{
			get
			{
				List<CloudScore> scores = new List<CloudScore>();
				ArrayList data = (ArrayList)this.data["scores"];
				foreach(Hashtable score in data)
				{
					scores.Add( JsonSerializer.HashtableToObject<CloudScore>( score ) );
				}
				return scores;
			}
		}
		public int TournamentId
		{
			get
			{
				return (int)((double)data["tournamentId"]);
			}
		}
		public int TournamentEndsInSeconds
		{
			get
			{
				return (int)((double)data["ends"]);
			}
		}
	}
	
	public class LeagueSubmitScoreResponse : Response
	{
		public CloudScore Score
		{
			get
			{
				return JsonSerializer.HashtableToObject<CloudScore>( (Hashtable)data["score"] );
			}
		}
		public int PeriodId
		{
			get
			{
				return (int)((double)data["periodId"]);
			}
		}
		public int LeagueId
		{
			get
			{
				return (int)((double)data["leagueId"]);
			}
		}
		public int LeagueEndsInSeconds
		{
			get
			{
				return (int)((double)data["ends"]);
			}
		}
	}
	
	/// <summary>
	/// Scores and Users are read from two separate arrays, "scores" and "users", each converted
	/// independently on every access.
	/// </summary>
	public class LeagueGetScoresResponse : Response
	{
		public List<CloudScore> Scores
		{
			get
			{
				List<CloudScore> scores = new List<CloudScore>();
				ArrayList data = (ArrayList)this.data["scores"];
				foreach(Hashtable score in data)
				{
					scores.Add( JsonSerializer.HashtableToObject<CloudScore>( score ) );
				}
				return scores;
			}
		}
		public List<CloudUser> Users
		{
			get
			{
				List<CloudUser> users = new List<CloudUser>();
				ArrayList data = (ArrayList)this.data["users"];
				foreach(Hashtable user in data)
				{
					users.Add( JsonSerializer.HashtableToObject<CloudUser>( user ) );
				}
				return users;
			}
		}
		public int PeriodId
		{
			get
			{
				return (int)((double)data["periodId"]);
			}
		}
		public int LeagueId
		{
			get
			{
				return (int)((double)data["leagueId"]);
			}
		}
		public int LeagueEndsInSeconds
		{
			get
			{
				return (int)((double)data["ends"]);
			}
		}
	}
	
	public class SpecialEventGetInfoResponse : Response
	{
		public int EventId
		{
			get
			{
				return (int)((double)data["eventId"]);
			}
		}
		public int SpecialEventEndsInSeconds
		{
			get
			{
				return (int)((double)data["ends"]);
			}
		}
		/// <summary>
		/// Read from the "draw" key with the same double-to-int truncation as the other numeric
		/// fields.
		/// </summary>
		public int SpecialEventDrawAtTimeUtcEpochSeconds
		{
			get
			{
				return (int)((double)data["draw"]);
			}
		}
	}

	/// <summary>
	/// Passes every argument to the base constructor unchanged and adds no state of its own.
	/// </summary>
	public CloudInterface ( string host, string bundleIdentifier, string bundleVersion, string sharedSecret, string deviceID, string apsEnvironment ) :
		base( host, bundleIdentifier, bundleVersion, sharedSecret, deviceID, apsEnvironment )
	{
 	}
	
    /// <summary>
    /// Sends only {context:{userId}}. The shared Response is handed through, and the IEnumerator
    /// from StartRequest is returned for the caller to drive.
    /// </summary>
    public IEnumerator GetFriendsAndUserSettings( string userId, Response result )
    {
        Hashtable payload = new Hashtable
        {
            { "context", new Hashtable {
                { "userId", userId }
            }}
        };

        return StartRequest("/game/v1/user-settings/get-friends", payload, AuthMode.User, result );
    }

    /// <summary>
    /// The score value and the video id are nested together under "score", alongside the user
    /// context.
    /// </summary>
    public IEnumerator TournamentSubmitScore ( string userId, int score, int videoId, Response result )
    {
        Hashtable payload = new Hashtable
        {
            { "score", new Hashtable {
                { "score", score },
                { "videoId", videoId }
            }},
            { "context", new Hashtable {
                { "userId", userId}
            }}
        };

        return StartRequest("/game/v1/tournament/submit", payload, AuthMode.User, result );
    }
	
	public IEnumerator TournamentGetScores ( string userId, Response result )
	{
		Hashtable payload = new Hashtable
		{
			{ "context", new Hashtable {
				{ "userId", userId }
			}}
		};

		return StartRequest("/game/v1/tournament/get", payload, AuthMode.User, result );
	}

	/// <summary>
	/// Payload is identical to TournamentGetScores; only the endpoint path differs.
	/// </summary>
	public IEnumerator TournamentGetLastScores ( string userId, Response result )
	{
		Hashtable payload = new Hashtable
		{
			{ "context", new Hashtable {
				{ "userId", userId }
			}}
		};

		return StartRequest("/game/v1/tournament/get-last", payload, AuthMode.User, result );
	}

	/// <summary>
	/// Same payload shape as TournamentSubmitScore, sent to the league endpoint.
	/// </summary>
	public IEnumerator LeagueSubmitScore ( string userId, int score, int videoId, Response result )
    {
        Hashtable payload = new Hashtable
        {
            { "score", new Hashtable {
                { "score", score },
                { "videoId", videoId }
            }},
            { "context", new Hashtable {
                { "userId", userId}
            }}
        };

        return StartRequest("/game/v1/league/submit", payload, AuthMode.User, result );
    }
	
	public IEnumerator LeagueGetScores ( string userId, Response result )
	{
		Hashtable payload = new Hashtable
		{
			{ "context", new Hashtable {
				{ "userId", userId }
			}}
		};

		return StartRequest("/game/v1/league/get", payload, AuthMode.User, result );
	}
	
	public IEnumerator LeagueGetLastScores ( string userId, Response result )
	{
		Hashtable payload = new Hashtable
		{
			{ "context", new Hashtable {
				{ "userId", userId }
			}}
		};

		return StartRequest("/game/v1/league/get-last", payload, AuthMode.User, result );
	}
	
    /// <summary>
    /// Carries no user context and puts the score at the top level, so it is sent with device
    /// authentication.
    /// </summary>
    public IEnumerator LeagueGetScoresForScore ( int score, Response result )
    {
        Hashtable payload = new Hashtable
        {
            { "score", score }
        };

        return StartRequest("/game/v1/league/get-for-score", payload, AuthMode.Device, result );
    }

    /// <summary>
    /// Identifies the league directly by period and league id rather than by user.
    /// </summary>
    public IEnumerator LeagueGetScoresForSpecificLeague ( int periodId, int leagueId, Response result )
    {
        Hashtable payload = new Hashtable
        {
            { "periodId", periodId },
            { "leagueId", leagueId }
        };

        return StartRequest("/game/v1/league/get-for-specific-league", payload, AuthMode.Device, result );
    }

    /// <summary>
    /// Optional fields are added only when they have a value, so an empty userId, an empty
    /// facebookId or an empty twitterIds list produces an absent key rather than a null or empty
    /// entry. The data table is passed through as given.
    /// </summary>
    public IEnumerator SpecialEventSubmit ( string userId, int videoId, Hashtable data, string facebookId, List<string> twitterIds, Response result )
    {
        Hashtable payload = new Hashtable
        {
            { "entry", new Hashtable {
                { "videoId", videoId },
                { "data", data }
            }}
        };
		
		if(!string.IsNullOrEmpty(userId))
		{
	        payload["context"] = new Hashtable {
        	    { "userId", userId}
	        };
		}
		
		if(!string.IsNullOrEmpty(facebookId))
		{
			// This is the same table created in the payload above, so adding to it changes the
			// payload that is sent.
			Hashtable entry = (Hashtable)payload["entry"];
			entry.Add("facebookId", facebookId);
		}
		
		if(twitterIds != null && twitterIds.Count > 0)
		{
			Hashtable entry = (Hashtable)payload["entry"];
			// The generic list is converted to an ArrayList, matching the ArrayList form that
			// collections take elsewhere in this class.
			entry.Add("twitterIds", JsonSerializer.GenericListToArrayList(twitterIds));
		}

        return StartRequest("/game/v1/special-event/submit", payload, AuthMode.Device, result );
    }

    public IEnumerator SpecialEventGetInfo ( Response result )
    {
        // An empty payload is still sent, since this endpoint takes no parameters here.
        Hashtable payload = new Hashtable();

        return StartRequest("/game/v1/special-event/get-info", payload, AuthMode.Device, result );
    }
}
