using System;
using UnityEngine;
using Xunit;
using static TestGame;

public class CloudTests
{
	// The player logged in to Facebook and registered with the server.
	private static CloudClient LoggedIn(string player)
	{
		FacebookSdk.PlayerName = player;
		FacebookClient facebook = new FacebookClient(Constants.FACEBOOK_APP_ID, Constants.FACEBOOK_APP_NAMESPACE, Constants.FACEBOOK_URL_SUFFIX, Constants.FACEBOOK_REDIRECT_URL, Constants.FACEBOOK_OPENGRAPH_VERSION);
		CloudClient cloud = new CloudClient(facebook);
		// Login, then registration with the server; both are run before the client is handed back.
		Run(facebook.Login());
		Run(cloud.UpdateRegistrationCr());
		return cloud;
	}

	[Fact]
	public void TournamentScoresAreSubmittedRankedRemindedAndTheEndedOneShowsItsPrizeOnce()
	{
		Game game = Boot(true, name: "Ann", seed: () =>
		{
			// The last argument is false here and true in the league test, which finds Bob's score
			// in the league, so these scores go to the tournament.
			CloudServer.SubmitScore(CloudServer.AddPlayer("Bob"), 300, false);
			CloudServer.SubmitScore(CloudServer.AddPlayer("Cid"), 200, false);
		});
		GameDirector director = game.Director;
		Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, director.FacebookClient, director.CloudClient));
		TournamentManager tournament = director.TournamentManager;

		// Earlier notifications are cleared, so the check below finds the reminder scheduled from
		// this point on.
		EtceteraAndroid.Notifications.Clear();
		tournament.SubmitScore(500);
		Until(() => tournament.LocalScore.SubmittedToCloud);
		Run(tournament.UpdateActiveTournamentCr());
		Assert.Equal(new[] { 500, 300, 200 }, tournament.ActiveTournament.Scores.ConvertAll(s => s.Score));
		Assert.Equal(director.CloudClient.CachedMe.CloudId, tournament.ActiveTournament.Scores[0].UserId);
		// Of 500, 300 and 200, the lowest above 100 is 200, the nearest friend score to beat.
		Assert.Equal(200, tournament.GetFirstFriendScoreBetterThan(100).Score);
		// A new TournamentManager on the same client gives back the same scores and end time, so
		// the active tournament outlives the manager.
		TournamentManager.TournamentState kept = new TournamentManager(director.CloudClient).ActiveTournament;
		Assert.Equal(new[] { 500, 300, 200 }, kept.Scores.ConvertAll(s => s.Score));
		Assert.Equal(tournament.ActiveTournament.UtcEndTime, kept.UtcEndTime);
		Assert.Contains(EtceteraAndroid.Notifications.Values, n => n.ExtraData == "tournamentEndsIn12Hours");

		// Once the server ends the tournament, the update brings up the TournamentEndedView with
		// the prize, and the local score starts again from 0.
		CloudServer.EndTournament();
		Run(tournament.UpdateActiveTournamentCr());
		Until(() => game.GameMenu.OverlayViews.ActiveView is TournamentEndedView);
		TournamentEndedView ended = (TournamentEndedView)game.GameMenu.OverlayViews.ActiveView;
		Assert.Contains(Language.FormatNumber(1000), ended.prizeLabel.text);
		Assert.Empty(tournament.LastTournament.Scores);
		Assert.Equal(0, tournament.LocalScore.Score);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeagueScoresJoinALeagueAndTheLastPeriodQualifiesForTheNext()
	{
		Reset(true);
		string bob = CloudServer.AddPlayer("Bob");
		// Bob's 1200 goes into the league before Ann registers; 30 frames later Ann still has no
		// valid league, because she has not scored yet.
		CloudServer.SubmitScore(bob, 1200, true);
		CloudClient cloud = LoggedIn("Ann");
		LeagueManager league = new LeagueManager(cloud);
		Frames(30);
		Assert.False(league.ActiveLeague.IsValid);

		// Her first score of 3000 joins a Junior league with Bob, ranked above his 1200.
		league.SubmitScore(3000);
		Until(() => league.ActiveLeague.Scores.Count == 2);
		Assert.Equal(LeagueManager.LeagueType.Junior, league.ActiveLeague.LeagueType);
		Assert.Equal(new[] { 3000, 1200 }, league.ActiveLeague.Scores.ConvertAll(s => s.Score));
		Assert.True(league.IsOwnScore(league.ActiveLeague.Scores[0]));
		Assert.Equal(2, league.ActiveLeague.Users.Count);

		int ended = 0;
		// The handler counts the event, so the wait below ends when the last period's data
		// arrives, and it must arrive exactly once.
		league.LastLeagueDataAvailable += () => ended++;
		CloudServer.EndLeague();
		Run(league.UpdateActiveLeagueCr());
		Until(() => ended == 1);
		Assert.Equal(new[] { 3000, 1200 }, league.LastLeague.Scores.ConvertAll(s => s.Score));
		Assert.False(league.ActiveLeague.IsValid);

		// A score of only 100 now lands in a Silver league, so the placing in the league just
		// ended (first, with 3000) decides the type, not this score.
		league.SubmitScore(100);
		Until(() => league.ActiveLeague.IsValid);
		Assert.Equal(LeagueManager.LeagueType.Silver, league.ActiveLeague.LeagueType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AScooterRunsScoreGoesToTheLeague()
	{
		Game game = Boot(true, Player.EndsTutorial, "Ann");
		GameDirector director = game.Director;
		Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, director.FacebookClient, director.CloudClient));
		// A Scooter-class board is made current; the run's game over then sends its final score,
		// as the game over view shows it, to the league, while the tournament's local score stays
		// where it was.
		director.UserSettings.Boards.Current = director.UserSettings.Boards.Create(director.boardDatabase.entities.Find(b => b.boardClass == BoardDefinition.BoardClass.Scooter));
		int tournamentScore = director.TournamentManager.LocalScore.Score;
		game.Session.Score = 2500;
		game.CurrentState = Game.State.GameOver;
		Until(() => CloudServer.Data.League.Scores.ContainsKey(director.CloudClient.CachedMe.CloudId));
		Assert.Equal(game.Session.FinalScoreAfterGameOverView, CloudServer.Data.League.Scores[director.CloudClient.CachedMe.CloudId]);
		Assert.Equal(tournamentScore, director.TournamentManager.LocalScore.Score);
	}

	[Fact]
	public void ARunPassingAFriendsScoreShowsTheFriendPassed()
	{
		Game game = Boot(true, Player.EndsTutorial, "Ann", seed: () => CloudServer.SubmitScore(CloudServer.AddPlayer("Bob"), 300, false));
		GameDirector director = game.Director;
		Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, director.FacebookClient, director.CloudClient));
		// Ann's 100 is submitted and the tournament refreshed, so Bob's 300 is known before the
		// run of 500 passes it.
		director.TournamentManager.SubmitScore(100);
		Until(() => director.TournamentManager.LocalScore.SubmittedToCloud);
		Run(director.TournamentManager.UpdateActiveTournamentCr());
		game.Session.Score = 500;
		game.CurrentState = Game.State.GameOver;
		Until(() => game.GameMenu.OverlayViews.ActiveView is NewHighScoreView);
		// The new high score view comes first, and only after it closes does the BeatFriendsView
		// show Bob.
		game.GameMenu.OverlayViews.ActiveView.SendMessage("CloseClicked", null);
		Until(() => game.GameMenu.OverlayViews.ActiveView is BeatFriendsView);
		BeatFriendsView view = (BeatFriendsView)game.GameMenu.OverlayViews.ActiveView;
		Assert.Equal("Bob", view.friendScoreInstantiator.GetInstanceAs<MainMenuScoreBoardItem>().nameLabel.text);
		view.SendMessage("CloseClicked", null);
		Assert.True(view.Finished);
	}

	[Fact]
	public void TheSpecialEventImageFollowsTheServersConfigurationVersion()
	{
		Reset(true);
		// Event version 1 is set before the client registers; with no Facebook login, the client,
		// configuration and image managers are built here, outside the game.
		CloudServer.SetSpecialEvent(1, TimeSpan.FromDays(1));
		CloudClient cloud = new CloudClient(new FacebookClient(Constants.FACEBOOK_APP_ID, Constants.FACEBOOK_APP_NAMESPACE, Constants.FACEBOOK_URL_SUFFIX, Constants.FACEBOOK_REDIRECT_URL, Constants.FACEBOOK_OPENGRAPH_VERSION));
		Run(cloud.UpdateRegistrationCr());
		ConfigurationManager configuration = new ConfigurationManager(cloud);
		SpecialEventImageManager events = new SpecialEventImageManager(configuration);
		Assert.False(events.HasEventImageCached());

		Run(configuration.LoadConfigurationCr());
		Until(() => events.HasEventImageCached() && !events.IsLoading);
		// Pixel (0, 0) of the first image is kept, to tell the version 2 image apart once it
		// loads.
		Color first = events.GetEventImage().GetPixel(0, 0);

		CloudServer.SetSpecialEvent(2, TimeSpan.FromDays(1));
		Run(configuration.LoadConfigurationCr());
		// The wait ends only when loading is over and that pixel differs, that is, when the image
		// has been swapped for the new version's.
		Until(() => !events.IsLoading && events.GetEventImage().GetPixel(0, 0) != first);
		Assert.Equal(2, configuration.Config.EventInfo.Version);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AServerDownOrFailingLeavesTheGamePlayableAndTheScoreForTheNextSync()
	{
		Game game = Boot(true, name: "Ann");
		GameDirector director = game.Director;
		Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, director.FacebookClient, director.CloudClient));
		TournamentManager tournament = director.TournamentManager;

		// The server's mapping is saved and replaced by port 1 on this machine, so the submission
		// and the resume's sync do not reach the test server. The mapping is then put back, and
		// the server fails requests instead.
		string server = WWW.HostMap[Constants.CLOUD_HOST];
		WWW.HostMap[Constants.CLOUD_HOST] = "127.0.0.1:1";
		tournament.SubmitScore(700);
		ActivityManager.Resume();
		Frames(300);
		WWW.HostMap[Constants.CLOUD_HOST] = server;
		CloudServer.Failing = true;
		ActivityManager.Resume();
		Frames(300);
		Assert.Equal(700, tournament.LocalScore.Score);
		Assert.False(tournament.LocalScore.SubmittedToCloud);
		Assert.True(director.CloudClient.HasValidUser);
		Assert.Equal(Game.State.MainMenu, game.CurrentState);

		// Neither 300-frame outage lost the score; once the server answers again, one resume
		// submits the kept 700.
		CloudServer.Failing = false;
		ActivityManager.Resume();
		Until(() => tournament.LocalScore.SubmittedToCloud);
		Assert.Equal(700, CloudServer.Data.Tournament.Scores[director.CloudClient.CachedMe.CloudId]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FacebookLoginFromTheMenuRegistersTheUserWithFriendsAndGivesTheBoardOnce()
	{
		string bob = null;
		Game game = Boot(true, name: "Ann", seed: () =>
		{
			bob = CloudServer.AddPlayer("Bob");
			// Yesterday's day id is stored before boot, for the MarkLogin check after the login.
			TactilePlayerPrefs.SetInt("DailyLoginManagerDayID", DateHelper.GetDayID() - 1);
		});
		UserSettingsManager settings = game.Director.UserSettings;
		BoardDefinition socialBlast = game.Director.boardDatabase.GetBoardFromName("Social Blast");
		Assert.Null(settings.Boards.GetEntityFromDefinition(socialBlast));

		MainMenuView menu = (MainMenuView)game.GameMenu.MainViews.ActiveView;
		// The menu's login button alone logs in, registers, loads Bob as the one friend and gives
		// the Social Blast board; the wait ends when the board is there.
		menu.FacebookLoginClicked(null);
		Until(() => settings.Boards.GetEntityFromDefinition(socialBlast) != null);
		Assert.True(game.Director.FacebookClient.IsSessionValid);
		Assert.Equal("Ann", game.Director.CloudClient.CachedMe.DisplayName);
		CloudUser friend = Assert.Single(game.Director.CloudClient.CachedFriends);
		Assert.Equal(bob, friend.CloudId);
		Texture2D portrait = null;
		Run(game.Director.FacebookClient.LoadPortrait(friend.FacebookId, (error, texture) => portrait = texture));
		Assert.Equal(16, portrait.width);
		Assert.False(game.Director.DailyLoginManager.MarkLogin());

		int boards = settings.Boards.Entities.Count;
		// A second login click leaves the board count unchanged, so the board is given only once.
		menu.FacebookLoginClicked(null);
		Frames(60);
		Assert.Equal(boards, settings.Boards.Entities.Count);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SyncIsFullAtStartAndResumeFastInBetweenAndClearsTheUserWithoutASession()
	{
		// Waiting for the seeded 7 makes sure the start's sync has loaded the server's
		// configuration before updates are counted.
		Game game = Boot(true, name: "Ann", seed: () => CloudServer.Data.Configuration["LoginNagEveryNthRun"] = 7);
		GameDirector director = game.Director;
		Until(() => director.ConfigurationManager.Config.LoginNagEveryNthRun == 7);
		Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, director.FacebookClient, director.CloudClient));
		int updates = 0;
		director.ConfigurationManager.ConfigurationUpdated += config => updates++;

		CloudServer.Data.Configuration["LoginNagEveryNthRun"] = 8;
		// In between, SyncCloud does not reload the configuration: 120 frames pass with no update,
		// while a resume brings in the new value 8.
		director.SyncCloud();
		Frames(120);
		Assert.Equal(0, updates);
		ActivityManager.Resume();
		Until(() => updates == 1);
		Assert.Equal(8, director.ConfigurationManager.Config.LoginNagEveryNthRun);

		director.TournamentManager.SubmitScore(100);
		Until(() => director.TournamentManager.ActiveTournament.Scores.Count == 1);
		// With the token revoked on the server, one resume finds the Facebook session invalid and
		// the next clears the cloud user and its tournament scores. The stored copy goes too,
		// since a fresh CloudClient has no CachedMe.
		CloudServer.RevokeAccessToken(director.FacebookClient.AccessToken);
		ActivityManager.Resume();
		Until(() => !director.FacebookClient.IsSessionValid);
		ActivityManager.Resume();
		Until(() => !director.CloudClient.HasValidUser);
		Assert.Empty(director.TournamentManager.ActiveTournament.Scores);
		Assert.Null(new CloudClient(director.FacebookClient).CachedMe);
		// Even without a user, a further resume gives a valid active league.
		ActivityManager.Resume();
		Until(() => director.LeagueManager.ActiveLeague.IsValid);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ACancelledLoginLeavesThePlayerLoggedOutWithoutTheBoard()
	{
		Game game = Boot(true, name: "");
		BoardDefinition socialBlast = game.Director.boardDatabase.GetBoardFromName("Social Blast");

		// The attempt ends with no session, no login still running, no registered user and no
		// Social Blast board, and the server holds no users.
		Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, game.Director.FacebookClient, game.Director.CloudClient));
		Assert.False(game.Director.FacebookClient.IsSessionValid);
		Assert.False(game.Director.FacebookClient.LoginInProgress);
		Assert.False(game.Director.CloudClient.HasValidUser);
		Assert.Null(game.Director.UserSettings.Boards.GetEntityFromDefinition(socialBlast));
		Assert.Empty(CloudServer.Data.Users);
	}
}
