/*
 * Drives the game through Commands, which runs text lines such as wait, tap, click, open, pause
 * and resume and writes its answers to a writer. Each test checks the output and the game state
 * after its script. The tests cover a whole first run, refused clicks on buttons that are
 * inactive, covered or ambiguous, the music after pause and resume, and the friends after a
 * Facebook login.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

public class HostTests
{
	[Fact]
	public void TheGameStartsPlaysTheFirstRunToItsEndAndComesBackToTheMenuWithItsProgress()
	{
		Reset(true);
		StringWriter output = new StringWriter();
		Commands commands = new Commands(HostScene.Create(), output);
		// The script waits through the start, taps, declines the continue offer, closes the high
		// score view and prints the screen, whose report begins with the state and the main view.
		foreach (string line in new[] { "wait 11", "tap", "wait 5", "click ContinueView CancelClicked", "wait 2", "click NewHighScoreView CloseClicked", "wait 3", "screen" })
		{
			commands.Run(line);
		}

		Assert.StartsWith("state: MainMenu\nmain: MainMenuView", output.ToString().Replace("\r", ""));
		Assert.Empty(Engine.Errors);
		Assert.False(GameDirector.StaticUserSettings.TutorialActive);
		Assert.Equal(1, GameDirector.StaticUserSettings.Stats.TotalRuns);
	}

	[Fact]
	public void ClickPressesOnlyAnActiveButtonOfTheViewOnTopWithTheButtonsOwnPayload()
	{
		Game game = Boot();
		StringWriter output = new StringWriter();
		Commands commands = new Commands(game, output);
		int coins = game.Director.UserSettings.Currency.Coins;
		// The next purchase is set to succeed, so the coin pack clicked last is paid.
		StoreBilling.PayNextPurchase();
		foreach (string line in new[] { "click MainMenuView TabClicked Event", "open skaterunner://store", "wait 1", "click MainMenuView TabClicked Shop", "click BuyCurrencyView LikeClicked", "wait 1", "click BuyCurrencyView LikeClicked", "click BuyCurrencyView Clicked", "click BuyCurrencyView Clicked 0", "wait 1" })
		{
			commands.Run(line);
		}

		// Only the refusals write here, one line each: the inactive Event tab, the main menu under
		// the store that the link opened, the second like, and Clicked given without a place. Then
		// "Clicked 0" buys the first pack.
		string[] refused = output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n');
		Assert.Equal(4, refused.Length);
		Assert.Equal("MainMenuView has no active button Event for TabClicked", refused[0]);
		Assert.Equal("MainMenuView is under another view", refused[1]);
		Assert.Equal("BuyCurrencyView has no active button for LikeClicked", refused[2]);
		Assert.EndsWith("active buttons for Clicked: name one or give its place", refused[3]);
		// Both tab clicks were refused, so the selected tab is still Tournament.
		Assert.Equal("Tournament", game.GameMenu.GetView<MainMenuView>().tabs.SelectedTabName);
		// The like's reward, once, and the first coin pack, paid.
		Assert.Equal(coins + 5000 + 5000, game.Director.UserSettings.Currency.Coins);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AfterPauseAndResumeTheMusicPlaysAgain()
	{
		Commands commands = new Commands(Boot(), new StringWriter());
		AudioSource music = GameObject.Find("Playing music : MenuMatt").GetComponent<AudioSource>();
		commands.Run("pause");
		Assert.False(music.isPlaying);

		commands.Run("resume");
		commands.Run("wait 1");

		Assert.True(music.isPlaying);
	}

	[Fact]
	public void TheFriendsOfAFacebookLoginAreThereAfterAFewFramesHoweverFastFramesRun()
	{
		Game game = Boot(true);
		Commands commands = new Commands(game, new StringWriter());

		// A wait of 0.1 after the click is enough for the friends to be cached.
		commands.Run("click MainMenuView FacebookLoginClicked");
		commands.Run("wait 0.1");

		Assert.NotNull(game.Director.CloudClient.CachedFriends);
	}
}
