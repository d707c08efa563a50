// Stand-in for the game's cloud server, and for the push service's player API and Facebook's Graph API, which answer from the same users: a local HTTP server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class CloudServer
{
	public class Device
	{
		public string Id;
		public bool PushEnabled = true;
		public string RegistrationId;
		public string MessagingProviderId;
		public string UserId;
	}

	public class User
	{
		public string CloudId;
		public string FacebookId;
		public string DisplayName;
	}

	// A tournament, or a league period: the best score of each user who played, and for a league the tier each user plays in.
	public class Period
	{
		public int Id;
		public DateTime End;
		public Dictionary<string, int> Scores = new Dictionary<string, int>();
		public Dictionary<string, int> Leagues = new Dictionary<string, int>();
	}

	public class State
	{
		public Dictionary<string, Device> Devices = new Dictionary<string, Device>();
		public Dictionary<string, string> Accounts = new Dictionary<string, string>();
		public Dictionary<string, User> Users = new Dictionary<string, User>();
		public Period Tournament;
		public Period LastTournament = new Period();
		public Period League;
		public Period LastLeague = new Period();
		[JsonIgnore]
		public JObject Configuration;
		public int? DailyEventsFrom;
		public int EventVersion;
		public DateTime EventEnd;
		public List<JToken> EventEntries = new List<JToken>();
		public Dictionary<string, JObject> PushPlayers = new Dictionary<string, JObject>();
		public List<JObject> OpenGraphActions = new List<JObject>();
		public List<string> RevokedTokens = new List<string>();
	}

	private class Refusal : Exception
	{
		public readonly int Status;

		public Refusal(int status, string message) : base(message)
		{
			this.Status = status;
		}
	}

	// The stand-in's settings: the secret requests are signed with, the length of a tournament and of a league period, and
	// whether game requests fail with a server error. The configuration served is the game's shipped one, as changed here.
	public static string SharedSecret = "placeholder-cloud-shared-secret";
	public static TimeSpan TournamentLength = TimeSpan.FromDays(7);
	public static TimeSpan LeagueLength = TimeSpan.FromDays(7);
	public static bool Failing;

	private static readonly object sync = new object();
	private static HttpListener listener;
	private static string stateFile;

	public static State Data { get; private set; }
	public static int Port { get; private set; }

	// Today's number in the local calendar, counted from 1 January 1970.
	private static int Today
	{
		get { return (DateTime.Today - DateTime.UnixEpoch).Days; }
	}

	// Starts serving on the port (0 picks a free one) and returns it; a state file keeps the state from one start to the next.
	public static int Start(int port = 0, string stateFile = null)
	{
		Stop();
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		CloudServer.stateFile = stateFile;
		State state = stateFile != null && File.Exists(stateFile) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(stateFile)) : new State();
		state.Tournament = state.Tournament ?? new Period { Id = 1, End = DateTime.UtcNow + TournamentLength };
		state.League = state.League ?? new Period { Id = 1, End = DateTime.UtcNow + LeagueLength };
		state.DailyEventsFrom = state.DailyEventsFrom ?? Today;
		state.Configuration = JObject.Parse(Resources.Load<TextAsset>("Configuration").text);
		Data = state;
		Failing = false;

		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		listener = server;
		Port = port;
		Task.Run(async () =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await server.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				Serve(context);
			}
		});
		return port;
	}

	public static void Stop()
	{
		// Under the lock, so a request being answered has written the state file before the host ends.
		lock (sync)
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
		}
	}

	// Another player, as their own device would register them after logging in to Facebook; gives their cloud id.
	public static string AddPlayer(string name)
	{
		lock (sync)
		{
			return UserFor(Account("local:" + Uri.EscapeDataString(name) + ":0")).CloudId;
		}
	}

	public static void SubmitScore(string cloudId, int score, bool league)
	{
		lock (sync)
		{
			Roll();
			Submit(league ? Data.League : Data.Tournament, cloudId, score, league);
		}
	}

	// Ends the running tournament or league period now; the next request starts the next one.
	public static void EndTournament()
	{
		lock (sync)
		{
			Data.Tournament.End = DateTime.UtcNow;
		}
	}

	public static void EndLeague()
	{
		lock (sync)
		{
			Data.League.End = DateTime.UtcNow;
		}
	}

	// Ends a Facebook session: the Graph API and registration refuse its access token from now on.
	public static void RevokeAccessToken(string token)
	{
		lock (sync)
		{
			Data.RevokedTokens.Add(token);
		}
	}

	// Runs a special event of this version (0 for none), with an image per language, until the given time from now.
	public static void SetSpecialEvent(int version, TimeSpan length)
	{
		lock (sync)
		{
			Data.EventVersion = version;
			Data.EventEnd = DateTime.UtcNow + length;
		}
	}

	private static void Serve(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string body = new StreamReader(request.InputStream).ReadToEnd();
		object answer;
		try
		{
			lock (sync)
			{
				answer = Route(request.Url.AbsolutePath, body, request);
				if (stateFile != null)
				{
					File.WriteAllText(stateFile, JsonConvert.SerializeObject(Data));
				}
			}
		}
		catch (Exception e)
		{
			context.Response.StatusCode = e is Refusal ? ((Refusal)e).Status : 400;
			answer = new JObject { ["error"] = e.Message };
		}
		byte[] bytes = answer as byte[] ?? Encoding.UTF8.GetBytes(answer.ToString());
		context.Response.ContentType = answer is byte[] ? "image/png" : "application/json";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	private static object Route(string path, string body, HttpListenerRequest request)
	{
		if (path.StartsWith("/api/v1/players"))
		{
			return Push(path, body);
		}
		if (path.StartsWith("/game/v1/special-event/image/") && Data.EventVersion > 0)
		{
			return Image(Data.EventVersion + path);
		}
		if (path.StartsWith("/game/v1/"))
		{
			return Game(path, body, request.Headers["X-Signature"]);
		}
		if (path.StartsWith("/v") && path.IndexOf('/', 1) > 0)
		{
			return Graph(path.Substring(path.IndexOf('/', 1)), request.QueryString["access_token"], body);
		}
		throw new Refusal(404, "Not found");
	}

	private static object Game(string path, string body, string signature)
	{
		if (Failing)
		{
			throw new Refusal(500, "Internal server error");
		}
		byte[] signed = Encoding.UTF8.GetBytes(path + body);
		if (signature == null || !signature.Equals(Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(SharedSecret), signed)), StringComparison.OrdinalIgnoreCase))
		{
			throw new Refusal(401, "Bad signature");
		}
		JObject q = JObject.Parse(body);
		string deviceId = (string)q.SelectToken("auth.deviceId");
		if (path == "/game/v1/registration/update")
		{
			return Register(deviceId, q);
		}
		Device device;
		if (deviceId == null || !Data.Devices.TryGetValue(deviceId, out device))
		{
			throw new Refusal(401, "Unknown device");
		}
		string uid = (string)q.SelectToken("context.userId");
		if ((string)q.SelectToken("auth.mode") == "User" && (uid == null || uid != device.UserId))
		{
			throw new Refusal(403, "Not this device's user");
		}
		Roll();
		switch (path.Substring("/game/v1/".Length))
		{
			case "user-settings/get-friends":
				return new JObject { ["friends"] = new JArray(Data.Users.Keys.Where(u => u != uid).Select(UserJson)) };
			case "tournament/submit":
				return Submitted(Data.Tournament, uid, (int)q.SelectToken("score.score"), false, "tournamentId");
			case "tournament/get":
				return Standings(Data.Tournament, Data.Users.Keys, "tournamentId");
			case "tournament/get-last":
				return Standings(Data.LastTournament, Data.Users.Keys, "tournamentId");
			case "league/submit":
				JObject answer = Submitted(Data.League, uid, (int)q.SelectToken("score.score"), true, "periodId");
				answer["leagueId"] = Data.League.Leagues[uid];
				return answer;
			case "league/get":
				return LeagueStandings(Data.League, uid);
			case "league/get-last":
				return LeagueStandings(Data.LastLeague, uid);
			case "league/get-for-score":
				return LeagueStandings(Data.League, Qualify((int)q["score"]));
			case "league/get-for-specific-league":
				Period period = new[] { Data.League, Data.LastLeague }.FirstOrDefault(p => p.Id == (int)q["periodId"]);
				if (period == null)
				{
					throw new Refusal(404, "No such league period");
				}
				return LeagueStandings(period, (int)q["leagueId"]);
			case "special-event/get-info":
				return new JObject { ["eventId"] = Data.EventVersion, ["ends"] = SecondsLeft(Data.EventEnd), ["draw"] = Data.EventVersion > 0 ? (int)(Data.EventEnd - DateTime.UnixEpoch).TotalSeconds : 0 };
			case "special-event/submit":
				Data.EventEntries.Add(q["entry"]);
				return new JObject { ["entries"] = Data.EventEntries.Count };
			case "configuration/get":
				JObject configuration = (JObject)Data.Configuration.DeepClone();
				if (Data.EventVersion > 0)
				{
					configuration["EventInfo"] = new JObject { ["Version"] = Data.EventVersion, ["Image"] = "http://127.0.0.1:" + Port + "/game/v1/special-event/image" };
				}
				DateDailyEvents(configuration["DailyEvents"] as JArray);
				return new JObject { ["configuration"] = configuration };
		}
		throw new Refusal(404, "Not found");
	}

	private static JObject Register(string deviceId, JObject q)
	{
		Device device;
		if (!Data.Devices.TryGetValue(deviceId, out device))
		{
			Data.Devices[deviceId] = device = new Device { Id = "d" + (Data.Devices.Count + 1) };
		}
		device.PushEnabled = (bool?)q.SelectToken("device.pushEnabled") ?? true;
		device.RegistrationId = (string)q.SelectToken("device.registrationId");
		device.MessagingProviderId = (string)q.SelectToken("device.messagingProviderId");
		string token = (string)q.SelectToken("facebook.accessToken");
		device.UserId = token != null ? UserFor(Account(token)).CloudId : null;

		JObject answer = new JObject { ["device"] = new JObject { ["_id"] = device.Id, ["pushEnabled"] = device.PushEnabled } };
		if (device.UserId != null)
		{
			answer["user"] = UserJson(device.UserId);
		}
		return answer;
	}

	// Starts the next tournament or league period once the running one has ended; the ended one becomes the last.
	private static void Roll()
	{
		if (DateTime.UtcNow >= Data.Tournament.End)
		{
			Data.LastTournament = Data.Tournament;
			Data.Tournament = new Period { Id = Data.LastTournament.Id + 1, End = DateTime.UtcNow + TournamentLength };
		}
		if (DateTime.UtcNow >= Data.League.End)
		{
			Data.LastLeague = Data.League;
			Data.League = new Period { Id = Data.LastLeague.Id + 1, End = DateTime.UtcNow + LeagueLength };
		}
	}

	// Dates the daily events one a day from today on, in their order and round again: the first fell on the state's first day,
	// a day number kept in the state.
	private static void DateDailyEvents(JArray events)
	{
		int days = Today - Data.DailyEventsFrom.Value;
		for (int i = 0; events != null && i < events.Count; i++)
		{
			DateTime day = DateTime.Today.AddDays(((i - days) % events.Count + events.Count) % events.Count);
			events[i]["day"] = day.Day;
			events[i]["month"] = day.Month;
			events[i]["year"] = day.Year;
		}
	}

	// Keeps the user's best; a player's first league score places them by their score in the last period, newcomers in the junior league.
	private static void Submit(Period period, string uid, int score, bool league)
	{
		int best;
		period.Scores[uid] = period.Scores.TryGetValue(uid, out best) ? Math.Max(best, score) : score;
		if (league && !period.Leagues.ContainsKey(uid))
		{
			period.Leagues[uid] = Data.LastLeague.Scores.TryGetValue(uid, out best) ? Qualify(best) : 0;
		}
	}

	private static JObject Submitted(Period period, string uid, int score, bool league, string idKey)
	{
		Submit(period, uid, score, league);
		return new JObject { ["score"] = ScoreJson(period, uid), [idKey] = period.Id, ["ends"] = SecondsLeft(period.End) };
	}

	// The tier a score qualifies for: bronze, silver and gold from the configured points.
	private static int Qualify(int score)
	{
		JToken points = Data.Configuration["LeagueQualificationScores"];
		int[] thresholds = points is JArray ? points.Values<int>().ToArray() : new[] { 0, 2500, 5000 };
		int tier = 0;
		for (int i = 0; i < thresholds.Length && i < 3; i++)
		{
			if (score >= thresholds[i])
			{
				tier = i + 1;
			}
		}
		return tier;
	}

	private static JObject Standings(Period period, IEnumerable<string> users, string idKey)
	{
		IEnumerable<string> ranked = users.Where(period.Scores.ContainsKey).OrderByDescending(u => period.Scores[u]);
		return new JObject { ["scores"] = new JArray(ranked.Select(u => ScoreJson(period, u))), [idKey] = period.Id, ["ends"] = SecondsLeft(period.End) };
	}

	private static JObject LeagueStandings(Period period, string uid)
	{
		int league;
		return LeagueStandings(period, uid != null && period.Leagues.TryGetValue(uid, out league) ? league : -1);
	}

	private static JObject LeagueStandings(Period period, int league)
	{
		List<string> members = period.Leagues.Where(entry => entry.Value == league).Select(entry => entry.Key).ToList();
		JObject answer = Standings(period, members, "periodId");
		answer["leagueId"] = league;
		answer["users"] = new JArray(members.Select(UserJson));
		return answer;
	}

	private static JObject ScoreJson(Period period, string uid)
	{
		return new JObject { ["userId"] = uid, ["score"] = period.Scores[uid] };
	}

	private static JObject UserJson(string uid)
	{
		User user = Data.Users[uid];
		return new JObject { ["cloudId"] = user.CloudId, ["facebookId"] = user.FacebookId, ["displayName"] = user.DisplayName };
	}

	private static int SecondsLeft(DateTime end)
	{
		return (int)Math.Max(0, (end - DateTime.UtcNow).TotalSeconds);
	}

	// The Facebook account an access token from the Facebook stand-in's login (local:name:session) stands for; gives its Facebook id.
	private static string Account(string token)
	{
		string[] parts = (token ?? "").Split(':');
		if (parts.Length != 3 || parts[0] != "local" || parts[1].Length == 0 || Data.RevokedTokens.Contains(token))
		{
			throw new Refusal(401, "Invalid access token");
		}
		string name = Uri.UnescapeDataString(parts[1]);
		string id = "fb-" + new string(name.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '-').ToArray());
		Data.Accounts[id] = name;
		return id;
	}

	private static User UserFor(string facebookId)
	{
		User user = Data.Users.Values.FirstOrDefault(u => u.FacebookId == facebookId);
		if (user == null)
		{
			user = new User { CloudId = "u" + (Data.Users.Count + 1), FacebookId = facebookId, DisplayName = Data.Accounts[facebookId] };
			Data.Users[user.CloudId] = user;
		}
		return user;
	}

	// Facebook's Graph API: the user, their friends (every other player here), portraits and Open Graph actions.
	private static object Graph(string path, string token, string body)
	{
		JObject posted = body.Length > 0 ? JObject.Parse(body) : new JObject();
		token = token ?? (string)posted["access_token"];
		if (path == "/me")
		{
			string id = Account(token);
			return new JObject { ["id"] = id, ["name"] = Data.Accounts[id] };
		}
		if (path == "/me/friends")
		{
			string id = Account(token);
			return new JObject { ["data"] = new JArray(Data.Accounts.Where(a => a.Key != id).Select(a => new JObject { ["id"] = a.Key, ["name"] = a.Value })) };
		}
		if (path.StartsWith("/me/"))
		{
			posted["from"] = Account(token);
			posted["action"] = path.Substring(4);
			posted.Remove("access_token");
			Data.OpenGraphActions.Add(posted);
			return new JObject { ["id"] = Data.OpenGraphActions.Count.ToString() };
		}
		string[] parts = path.Split('/');
		if (parts.Length == 3 && parts[2] == "picture" && Data.Accounts.ContainsKey(parts[1]))
		{
			return Image(parts[1]);
		}
		throw new Refusal(404, "Not found");
	}

	// The push service: registers players, one for each device identifier, and counts their sessions and purchases.
	private static JObject Push(string path, string body)
	{
		JObject answer = new JObject { ["success"] = true };
		string[] parts = path.Split('/');
		if (parts.Length == 4)
		{
			JObject sent = JObject.Parse(body);
			string id = Data.PushPlayers.FirstOrDefault(p => (string)p.Value["identifier"] == (string)sent["identifier"]).Key;
			if (id == null)
			{
				id = Guid.NewGuid().ToString();
				Data.PushPlayers[id] = sent;
			}
			else
			{
				Data.PushPlayers[id].Merge(sent);
			}
			answer["id"] = id;
			return answer;
		}
		JObject player;
		if (parts.Length != 6 || !Data.PushPlayers.TryGetValue(parts[4], out player))
		{
			throw new Refusal(404, "No such player");
		}
		player[parts[5]] = ((int?)player[parts[5]] ?? 0) + 1;
		return answer;
	}

	// A small image whose colour follows the text it is made for.
	private static byte[] Image(string seed)
	{
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(seed));
		Texture2D image = new Texture2D(16, 16);
		for (int i = 0; i < 256; i++)
		{
			image.SetPixel(i % 16, i / 16, new Color(hash[0] / 255f, hash[1] / 255f, hash[2] / 255f, 1f));
		}
		return image.EncodeToPNG();
	}
}
