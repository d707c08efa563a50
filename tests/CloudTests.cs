using System;
using System.Collections;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class CloudTests
{
	// A fresh world with the local server answering for the game's hosts.
	private static void Reset()
	{
		Engine.Reset(); PlayerPrefs.Folder = null;
		int port = CloudServer.Start();
		foreach (string host in new[] { Constants.CLOUD_HOST, "graph.facebook.com", "gamethrive.com" })
		{
			WWW.HostMap[host] = "127.0.0.1:" + port;
		}
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
	}

	// The player logged in to Facebook and registered with the server.
	private static CloudClient LoggedIn(string player)
	{
		FacebookSdk.PlayerName = player;
		FacebookClient facebook = new FacebookClient(Constants.FACEBOOK_APP_ID, Constants.FACEBOOK_APP_NAMESPACE, Constants.FACEBOOK_URL_SUFFIX, Constants.FACEBOOK_REDIRECT_URL, Constants.FACEBOOK_OPENGRAPH_VERSION);
		CloudClient cloud = new CloudClient(facebook);
		Run(facebook.Login());
		Run(cloud.UpdateRegistrationCr());
		return cloud;
	}

	private static void Run(IEnumerator routine)
	{
		bool done = false;
		FiberCtrl.Pool.Run(Then(routine, () => done = true));
		Until(() => done);
		Frames(5);
	}

	private static IEnumerator Then(IEnumerator routine, Action then)
	{
		yield return routine;
		then();
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
			Thread.Sleep(1);
		}
	}

	// Steps frames, giving the server time to answer, until the condition holds.
	private static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 3000 && !condition(); i++)
		{
			Frames(1);
		}
		Assert.True(condition(), string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void TournamentScoresAreKeptSubmittedRankedAndTheEndedOneComesBack()
	{
		Reset();
		string bob = CloudServer.AddPlayer("Bob");
		CloudServer.SubmitScore(bob, 300, false);
		CloudClient cloud = LoggedIn("Ann");
		TournamentManager tournament = new TournamentManager(cloud);
		Frames(30);

		tournament.SubmitScore(500);
		Until(() => tournament.LocalScore.SubmittedToCloud);
		Run(tournament.UpdateActiveTournamentCr());
		Assert.Equal(new[] { 500, 300 }, tournament.ActiveTournament.Scores.ConvertAll(s => s.Score));
		Assert.Equal(cloud.CachedMe.CloudId, tournament.ActiveTournament.Scores[0].UserId);

		int ended = 0;
		tournament.LastTournamentDataAvailable += () => ended++;
		CloudServer.EndTournament();
		Run(tournament.UpdateActiveTournamentCr());
		Until(() => ended == 1);
		Assert.Equal(new[] { 500, 300 }, tournament.LastTournament.Scores.ConvertAll(s => s.Score));
		Assert.Empty(tournament.ActiveTournament.Scores);
		Assert.Equal(0, tournament.LocalScore.Score);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeagueScoresJoinALeagueAndTheLastPeriodQualifiesForTheNext()
	{
		Reset();
		string bob = CloudServer.AddPlayer("Bob");
		CloudServer.SubmitScore(bob, 1200, true);
		CloudClient cloud = LoggedIn("Ann");
		LeagueManager league = new LeagueManager(cloud);
		Frames(30);
		Assert.False(league.ActiveLeague.IsValid);

		league.SubmitScore(3000);
		Until(() => league.ActiveLeague.Scores.Count == 2);
		Assert.Equal(LeagueManager.LeagueType.Junior, league.ActiveLeague.LeagueType);
		Assert.Equal(new[] { 3000, 1200 }, league.ActiveLeague.Scores.ConvertAll(s => s.Score));
		Assert.True(league.IsOwnScore(league.ActiveLeague.Scores[0]));
		Assert.Equal(2, league.ActiveLeague.Users.Count);

		int ended = 0;
		league.LastLeagueDataAvailable += () => ended++;
		CloudServer.EndLeague();
		Run(league.UpdateActiveLeagueCr());
		Until(() => ended == 1);
		Assert.Equal(new[] { 3000, 1200 }, league.LastLeague.Scores.ConvertAll(s => s.Score));
		Assert.False(league.ActiveLeague.IsValid);

		league.SubmitScore(100);
		Until(() => league.ActiveLeague.IsValid);
		Assert.Equal(LeagueManager.LeagueType.Silver, league.ActiveLeague.LeagueType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSpecialEventImageFollowsTheServersConfigurationVersion()
	{
		Reset();
		CloudServer.SetSpecialEvent(1, TimeSpan.FromDays(1));
		CloudClient cloud = new CloudClient(new FacebookClient(Constants.FACEBOOK_APP_ID, Constants.FACEBOOK_APP_NAMESPACE, Constants.FACEBOOK_URL_SUFFIX, Constants.FACEBOOK_REDIRECT_URL, Constants.FACEBOOK_OPENGRAPH_VERSION));
		Run(cloud.UpdateRegistrationCr());
		ConfigurationManager configuration = new ConfigurationManager(cloud);
		SpecialEventImageManager events = new SpecialEventImageManager(configuration);
		Assert.False(events.HasEventImageCached());

		Run(configuration.LoadConfigurationCr());
		Until(() => events.HasEventImageCached() && !events.IsLoading);
		Color first = events.GetEventImage().GetPixel(0, 0);

		CloudServer.SetSpecialEvent(2, TimeSpan.FromDays(1));
		Run(configuration.LoadConfigurationCr());
		Until(() => !events.IsLoading && events.GetEventImage().GetPixel(0, 0) != first);
		Assert.Equal(2, configuration.Config.EventInfo.Version);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFailingServerKeepsTheLocalScoreForTheNextSync()
	{
		Reset();
		CloudClient cloud = LoggedIn("Ann");
		TournamentManager tournament = new TournamentManager(cloud);
		Frames(30);

		CloudServer.Failing = true;
		tournament.SubmitScore(700);
		Frames(30);
		Run(tournament.UpdateActiveTournamentCr());
		Assert.Equal(700, tournament.LocalScore.Score);
		Assert.False(tournament.LocalScore.SubmittedToCloud);

		CloudServer.Failing = false;
		Run(tournament.SubmitLocalScoreCr());
		Assert.True(tournament.LocalScore.SubmittedToCloud);
		Assert.Equal(700, CloudServer.Data.Tournament.Scores[cloud.CachedMe.CloudId]);
		Assert.Empty(Engine.Errors);
	}
}
