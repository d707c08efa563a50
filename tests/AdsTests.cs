using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

public class AdsTests
{
	[Fact]
	public void InterstitialWaitsForInstallTimeRankAndIntervalAndCoversAndPausesTheGameWhileShown()
	{
		// The processor count is set to 1 for this test only; the finally block puts 4 back even
		// when an assertion fails, so the other tests do not run with the changed value.
		SystemInfo.processorCount = 1;
		try
		{
			Game game = Boot(true);
			AdProviderManager ads = game.Director.AdProviderManager;
			Configuration config = game.Director.ConfigurationManager.Config;
			List<string> pauses = new List<string>();
			// Each pause change is logged with the paused flag and the overlay on top at that
			// moment, so the later checks can tell the ad overlay was still up when the game
			// resumed.
			game.PausedChanged += (Game g) => pauses.Add(g.Paused + " " + g.GameMenu.OverlayViews.ActiveView);
			List<bool> shown = new List<bool>();

			// Before MinSecondsBeforeFirstAd is set to 0, even rank 9 gives no callback at all,
			// unlike the low rank below, which is answered false.
			Run(ads.ShowSceneTransitionsInterstitial(9, shown.Add));
			Assert.Empty(shown);
			config.MinSecondsBeforeFirstAd = 0;
			Run(ads.ShowSceneTransitionsInterstitial(config.RankRequiredForInterstitials - 1, shown.Add));
			Run(ads.ShowSceneTransitionsInterstitial(config.RankRequiredForInterstitials, shown.Add));
			// Rank 9 right after a shown interstitial is held back by the interval between
			// interstitials, again with no callback, so shown holds only false for the low rank
			// and true for the required rank.
			Run(ads.ShowSceneTransitionsInterstitial(9, shown.Add));
			Assert.Equal(new[] { false, true }, shown);
			Assert.Equal(2, pauses.Count);
			Assert.StartsWith("True", pauses[0]);
			Assert.StartsWith("False AdBlockView", pauses[1]);
			Engine.Step();
			Assert.Null(game.GameMenu.OverlayViews.ActiveView);

			// With no interval, rank 9 shows again, and pauses[3] is this second show's resume,
			// still under the AdBlockView.
			config.MinSecondsBetweenInterstitials = 0;
			Run(ads.ShowSceneTransitionsInterstitial(9, shown.Add));
			Assert.StartsWith("False AdBlockView", pauses[3]);
			// A paying user is answered false with every other gate open, which is the fourth
			// entry of shown.
			game.Director.UserSettings.PayingUser = true;
			Run(ads.ShowSceneTransitionsInterstitial(9, shown.Add));
			Assert.Equal(new[] { false, true, true, false }, shown);
		}
		finally
		{
			SystemInfo.processorCount = 4;
		}
	}

	/// <summary>
	/// Gives the adLocation parameter of each DeltaDNA event recorded under the given name, in the
	/// order recorded.
	/// </summary>
	private static List<string> Events(string name)
	{
		return DeltaDNA.SDK.Instance.RecordedEvents.FindAll(e => e.Name == name).ConvertAll(e => (string)e.Parameters["adLocation"]);
	}

	[Fact]
	public void RewardedVideosAreOfferedPlayAndPayTheirRewardOnceWhenWatched()
	{
		Game game = Boot(true);
		AdProviderManager ads = game.Director.AdProviderManager;
		Assert.True(ads.IsFreeCoinsVideoAvailable(false) && ads.IsFreeBoostVideoAvailable(false) && ads.IsFreeContinueVideoAvailable(false) && ads.IsBoardTabVideoAvailable(false));
		List<int> rewards = new List<int>();
		Run(ads.ShowFreeCoinsVideo(rewards.Add));
		Run(ads.ShowFreeBoostVideo(rewards.Add));
		Run(ads.ShowFreeContinueVideo(rewards.Add));
		// The board tab video takes no reward callback and is checked only through its
		// videoCompleted event, read after one frame.
		ads.ShowBoardTabVideo();
		Engine.Step();
		// Three entries of 1, one per callback: each reward is paid once.
		Assert.Equal(new[] { 1, 1, 1 }, rewards);
		Assert.Equal(new[] { "coins", "boost", "continue", "nx_board_tab" }, Events("videoCompleted"));
		Assert.False(game.Paused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void KiipSavesMomentsForRankedNonPayingPlayersAndCreditsItsRewards()
	{
		Game game = Boot(true);
		Configuration config = game.Director.ConfigurationManager.Config;
		UserSettingsManager settings = game.Director.UserSettings;
		// SavedMoments is static, so it is cleared to drop what earlier tests saved.
		Kiip.SavedMoments.Clear();
		config.MinSecondsBeforeFirstAd = 0;
		config.RankRequiredForKiip = 2;
		// With rank 2 required this moment is not saved; at rank 1 the board purchase below is.
		AdProviderKiip.SaveMoment(game, "too low");
		config.RankRequiredForKiip = 1;
		FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(game, settings.Boards.Current));
		Until(() => game.GameMenu.OverlayViews.ActiveView is BoardBoughtView);
		game.GameMenu.OverlayViews.ActiveView.SendMessage("CloseClicked", new UIEvent());
		// Closing the BoardBoughtView saves the purchase moment; the paying user's moment after it
		// is refused, which leaves one entry.
		Until(() => Kiip.SavedMoments.Count > 0);
		settings.PayingUser = true;
		AdProviderKiip.SaveMoment(game, "paying");
		Assert.Equal(new[] { "buying " + settings.Boards.Current.Definition.Name }, Kiip.SavedMoments);

		int coins = settings.Currency.Coins;
		int bucks = settings.Currency.Diamonds;
		// Bucks are credited to Diamonds, and reloading the settings shows the coins were saved as
		// well.
		Kiip.RaiseContentEvent("coins", 50);
		Kiip.RaiseContentEvent("bucks", 3);
		Assert.Equal(new[] { coins + 50, bucks + 3 }, new[] { settings.Currency.Coins, settings.Currency.Diamonds });
		bool loaded;
		Assert.Equal(coins + 50, UserSettingsManager.Load(out loaded).Currency.Coins);
	}

	[Fact]
	public void NativeXCreditsTransferredCoinsAndBucksAndPlaysItsStoreClosedVideoAtTheConfiguredFrequency()
	{
		Game game = Boot(true);
		Configuration config = game.Director.ConfigurationManager.Config;
		UserSettingsManager settings = game.Director.UserSettings;
		AdProviderManager ads = game.Director.AdProviderManager;
		int coins = settings.Currency.Coins;
		int bucks = settings.Currency.Diamonds;
		// Only the coins and bucks credits show up in the checked currencies, after one frame
		// stepped with the board tab video.
		NativeXCore.Credit("coins", 40);
		NativeXCore.Credit("bucks", 2);
		NativeXCore.Credit("gems", 9);
		ads.ShowBoardTabVideo();
		Engine.Step();
		Assert.Equal(new[] { coins + 40, bucks + 2 }, new[] { settings.Currency.Coins, settings.Currency.Diamonds });

		config.MinSecondsBeforeFirstAd = 0;
		config.RankRequiredForNativeX = 1;
		config.NativexBuyCurrencyViewFrequency = 3;
		// At frequency 3, six store-closed requests play the video twice, which gives the two
		// nx_store_closed events below.
		for (int i = 0; i < 6; i++)
		{
			ads.ShowStoreClosedVideo();
			Engine.Step();
		}
		config.NativexBeatScoreFailFrequency = 2;
		settings.Stats.RunCompleted(100, 500, 0);
		game.Session = new GameSession();
		// At frequency 2, the first best-distance request after a completed run is refused and the
		// second plays, so the results are false then true.
		Assert.Equal(new[] { false, true }, new[] { ads.ShowBestDistanceVideo(), ads.ShowBestDistanceVideo() });
		Engine.Step();
		Assert.Equal(new[] { "nx_board_tab", "nx_store_closed", "nx_store_closed", "nx_best_distance" }, Events("videoCompleted"));
	}
}
