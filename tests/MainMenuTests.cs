using System;
using UnityEngine;
using Xunit;
using static TestGame;

public class MainMenuTests
{
	private static MainMenuView Menu(Game game)
	{
		return (MainMenuView)game.GameMenu.MainViews.ActiveView;
	}

	/// <summary>
	/// This reads the settings back from storage, so the asserts check what was saved rather than
	/// the live state.
	/// </summary>
	private static UserSettingsManager Saved()
	{
		bool loaded;
		return UserSettingsManager.Load(out loaded);
	}

	[Fact]
	public void MenuShowsThePlayerTabsShowTheirPagesAndPlayStartsARun()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		Assert.Equal(Language.FormatNumber(game.Director.UserSettings.Currency.Coins), menu.currencyBar.GetInstanceAs<CurrencyBar>().coinsLabel.text);
		Assert.Equal(game.Director.UserSettings.Characters.Current.Definition.Name, menu.characters.nameLabel.text);

		Click(menu, "TabClicked", "Boards");
		Assert.True(menu.boards.gameObject.activeInHierarchy && !menu.tournament.gameObject.activeInHierarchy);
		// The board's name shows in upper case.
		Assert.Equal("STREET DECK", menu.boards.nameLabel.text);

		Click(menu, "LeagueButtonClicked");
		Assert.IsType<EquipView>(Overlay(game));
		Click(Overlay(game), "CloseClicked");
		Click(menu, "TournamentButtonClicked");
		Frames(120);
		Assert.Equal(Game.State.Playing, game.CurrentState);
	}

	[Fact]
	public void BoardsAreBoughtWithCoinsUpgradedAndSelected()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		BoardManager boards = game.Director.UserSettings.Boards;
		// 10000 coins: Gold Rush costs 5000, leaving 5000, and its upgrade costs 500, leaving
		// 4500.
		game.Director.UserSettings.Currency.Coins = 10000;
		Click(menu, "TabClicked", "Boards");

		Click(menu, "BoardClicked", "Gold Rush");
		Click(menu, "BuyBoardClicked");
		Assert.Equal("Gold Rush", boards.Current.Definition.Name);
		Assert.Equal(5000, game.Director.UserSettings.Currency.Coins);
		Assert.IsType<BoardBoughtView>(Overlay(game));
		Click(Overlay(game), "CloseClicked");

		float bonus = boards.GetModifierValueOfType(game, boards.Current.Definition);
		Click(menu, "UpgradeBoardClicked");
		Assert.Equal(1, boards.Current.Level);
		Assert.Equal(4500, game.Director.UserSettings.Currency.Coins);
		Assert.True(boards.GetModifierValueOfType(game, boards.Current.Definition) > bonus);
		// The label is one-based, so board level 1 shows as "2".
		Assert.Equal("2", Assert.IsType<BoardLevelUpView>(Overlay(game)).levelLabel.text);
		Click(Overlay(game), "CloseClicked");

		Click(menu, "BoardClicked", "Street Deck");
		Assert.Equal("Street Deck", boards.Current.Definition.Name);
		BoardManager saved = Saved().Boards;
		// The loaded manager needs the board database before Current has a definition.
		saved.Initialize(game.Director.boardDatabase);
		Assert.Equal("Street Deck", saved.Current.Definition.Name);
	}

	[Fact]
	public void ABoardWithNoPriceAndNoStoreProductIsNotForSaleAndAOneBoardTypeShowsItsAbility()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		Click(menu, "TabClicked", "Boards");
		Click(menu, "BoardClicked", "Social Blast");
		// With no price and no store product, the board shows no buy button and no owned amount,
		// and buying it adds nothing.
		Assert.False(menu.boards.upgradeButton.buyButton.activeSelf);
		Assert.False(menu.boards.normalOwnedAmount.gameObject.activeInHierarchy);
		Assert.True(menu.boards.specialAbilityLabel.gameObject.activeInHierarchy);
		Click(menu, "BuyBoardClicked");
		Assert.Single(game.Director.UserSettings.Boards.Entities);
	}

	[Fact]
	public void TheCurrentBoardTypesBonusRaisesTheRunsCoinsOrScoreAsItsModifierNames()
	{
		Game game = Boot();
		BoardManager boards = game.Director.UserSettings.Boards;
		// Street Deck gives coin boards 2% more coins, Social Blast gives social boards 5% more score.
		foreach (string board in new[] { "Street Deck", "Social Blast" })
		{
			BoardDefinition definition = game.Director.boardDatabase.entities.Find(d => d.Name == board);
			boards.Current = boards.GetEntityFromDefinition(definition) ?? boards.Create(definition);
			RunTests.StartRun(game);
			RunTests.Die(game);
			// These values are set after the death and before the run ends, so the bonus applies
			// to exact numbers.
			game.Session.Coins = 100;
			game.Session.Score = 20000;
			EndRun(game);
			Assert.Equal(board == "Street Deck" ? 102 : 100, game.Session.Coins);
			Assert.Equal(board == "Street Deck" ? 20000 : 21000, game.Session.FinalScoreAfterGameOverView);
		}
	}

	[Fact]
	public void CharactersAreBoughtAndOnlyOutfitsThatCanBeWornArePutOn()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		CharacterManager characters = game.Director.UserSettings.Characters;
		// Mia costs 25000, leaving 5000.
		game.Director.UserSettings.Currency.Coins = 30000;

		Click(menu, "CharacterClicked", "Mia");
		Assert.True(menu.characters.buyButton.activeSelf);
		Click(menu, "BuyCharacterClicked");
		Assert.Equal("Mia", characters.Current.Definition.Name);
		Assert.Equal(5000, game.Director.UserSettings.Currency.Coins);
		Assert.IsType<CharacterBoughtView>(Overlay(game));
		Assert.Equal("Characters", menu.tabs.SelectedTabName);
		Click(Overlay(game), "CloseClicked");

		// A punk outfit that cannot be worn leaves Mia in her street outfit.
		Click(menu, "OutfitClicked", "mia_punk");
		Assert.Equal("mia_street", characters.Current.CurrentOutfitID);

		Click(menu, "CharacterClicked", "Matt");
		Character matt = characters.Current;
		// Rank 5 unlocks the hoodie that Matt already owns.
		matt.Medals = game.Director.rankDatabase.GetMedalsToReachRank(5);
		matt.BoughtOutfits.Add("matt_hoodie");
		Click(menu, "OutfitClicked", "matt_hoodie");
		Assert.Equal("matt_hoodie", matt.CurrentOutfitID);
		Assert.Equal("matt_hoodie", matt.Definition.SkinModel.Outfit.ID);

		// On Theo's expiry day he can no longer be bought.
		game.Director.ConfigurationManager.Config.TheoExpireDay = DateHelper.GetDayID();
		Click(menu, "CharacterClicked", "Theo");
		Assert.False(menu.characters.buyButton.activeSelf);
	}

	[Fact]
	public void AnUnlockedOutfitIsBoughtAsACharacterIsThenSavedAndPutOnAndStoreItemsShowTheStoresPrice()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		CharacterManager characters = game.Director.UserSettings.Characters;
		characters.Current.Medals = game.Director.rankDatabase.GetMedalsToReachRank(5);
		// 4999 is one coin short of the hoodie's 5000. The message box that opens is dismissed,
		// and the outfit stays as it was.
		game.Director.UserSettings.Currency.Coins = 4999;
		Click(menu, "TabClicked", "Characters");

		Click(menu, "OutfitClicked", "matt_hoodie");
		Click(Assert.IsType<MessageBoxView>(Overlay(game)), "Button0Clicked");
		Assert.Equal("matt_street", characters.Current.CurrentOutfitID);
		game.Director.UserSettings.Currency.Coins = 5000;
		Click(menu, "OutfitClicked", "matt_hoodie");
		Assert.Equal(0, game.Director.UserSettings.Currency.Coins);
		Assert.Equal("matt_hoodie", characters.Current.Definition.SkinModel.Outfit.ID);
		// The first saved character is Matt, the one wearing the hoodie.
		Assert.Equal("matt_hoodie", Saved().Characters.Entities[0].CurrentOutfitID);

		// Kuro and his gold outfit are sold in the store, which leaves them unpaid unless it says paid.
		Click(menu, "CharacterClicked", "Kuro");
		// The price is the store's price, not a coin price.
		Assert.Equal("$1.99", menu.characters.priceLabel.text);
		StoreBilling.PayNextPurchase();
		Click(menu, "BuyCharacterClicked");
		Click(Overlay(game), "CloseClicked");
		Click(menu, "OutfitClicked", "kuro_gold");
		Assert.Equal("kuro_street", characters.Current.CurrentOutfitID);
		StoreBilling.PayNextPurchase();
		Click(menu, "OutfitClicked", "kuro_gold");
		Assert.Equal("kuro_gold", characters.Current.CurrentOutfitID);
	}

	[Fact]
	public void MissionsAreClaimedIntoARankSkippedByBuyingAndACappedRankIsUnlocked()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		Character character = game.Director.UserSettings.Characters.Current;
		RankDatabase ranks = game.Director.rankDatabase;
		// One medal short of rank 1, so claiming the mission crosses it.
		character.Medals = ranks.GetMedalsToReachRank(1) - 1;
		Mission done = character.Missions.ActiveMissions[0];
		done.Progress = done.Definition.Amount;
		Click(menu, "TabClicked", "Characters");

		Click(menu, "ClaimMissionClicked", 0);
		Assert.IsType<CharacterRankUpView>(Overlay(game));
		Click(Overlay(game), "ClaimClicked");
		Assert.IsType<GearBoxView>(Overlay(game));
		// The gear box takes two clicks, each followed by frames for its animation.
		Click(Overlay(game), "Clicked");
		Frames(120);
		Click(Overlay(game), "Clicked");
		Frames(120);
		Assert.Equal(1, character.GetRank(ranks).rank);
		Assert.Equal(ranks.GetMedalsToReachRank(1) - 1 + done.Definition.Medals, character.Medals);
		Assert.DoesNotContain(done, character.Missions.ActiveMissions);

		character.Medals = ranks.GetMedalsToReachRank(4);
		// Switching tabs away and back refreshes the page with the new medals.
		Click(menu, "TabClicked", "Shop");
		Click(menu, "TabClicked", "Characters");
		// The skip costs 2 of these 12 bucks, leaving 10.
		game.Director.UserSettings.Currency.Diamonds = 12;
		Mission skipped = menu.charactersTab.missionPanel.missions[1].GetInstanceAs<MissionItem>().CurrentMission;
		Click(menu, "SkipMissionClicked", 1);
		Frames(60);
		Assert.DoesNotContain(skipped, character.Missions.ActiveMissions);
		Assert.Equal(10, game.Director.UserSettings.Currency.Diamonds);

		// Rank 24 sits at the capped rank. Unlocking it raises the cap to 50.
		character.Medals = ranks.GetMedalsToReachRank(24);
		Click(menu, "TabClicked", "Shop");
		Click(menu, "TabClicked", "Characters");
		Click(menu, "BucksUnlockClicked");
		Assert.Equal(50, character.MaxRank);
		// The configured gate at rank 25 costs 10 bucks.
		Assert.Equal(0, game.Director.UserSettings.Currency.Diamonds);
	}

	[Fact]
	public void SettingsSwitchesAreSavedCreditsOpenAndGameServicesShow()
	{
		Game game = Boot();
		// Earlier entries are cleared, so only this test's leaderboards and achievements are
		// counted.
		GameServices.Shown.Clear();
		bool sound = game.Director.UserSettings.Settings.SoundsEnabled;
		Click(Menu(game), "SettingsButtonClicked");
		SettingsView settings = Assert.IsType<SettingsView>(Overlay(game));
		Click(settings, "ToggleClicked", "sound");
		Click(settings, "ToggleClicked", "notifications");
		Assert.Equal(!sound, Saved().Settings.SoundsEnabled);
		Assert.False(LocalNotificationManager.Enabled);

		Click(settings, "CreditsClicked");
		Click(Assert.IsType<CreditsView>(Overlay(game)), "CloseClicked");
		Assert.Same(settings, Overlay(game));
		Click(settings, "LeaderboardsClicked");
		Click(settings, "AchievementsClicked");
		Assert.Equal(new[] { "leaderboards", "achievements" }, GameServices.Shown);
	}

	[Fact]
	public void EscapeInTheMenuAsksToQuit()
	{
		Game game = Boot();
		// The key is held for one frame only, so it counts as a single press.
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Input.SetKey(KeyCode.Escape, false);
		MessageBoxView box = Assert.IsType<MessageBoxView>(Overlay(game));
		Assert.Equal("Do you really want to quit?", box.messageLabel.text);
		Click(box, "Button0Clicked");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void EnteringTheMenuGivesTheDailyBonusOnceADayAndOffersTheStarterPackEveryNthVisit()
	{
		Game game = Boot(true);
		Click(Menu(game), "FacebookLoginClicked");
		Until(() => game.Director.CloudClient.HasValidUser);
		int bucks = game.Director.UserSettings.Currency.Diamonds;
		game.SaveUserSettings();
		// The next day the game starts again on the same device.
		Engine.Reset();
		// This is set between the reset and the start, so the restarted game sees yesterday as the
		// last login.
		TactilePlayerPrefs.SetInt("DailyLoginManagerDayID", DateHelper.GetDayID() - 1);
		game = Start();
		// Visit 1 brings the daily bonus and visit 8 the starter pack. Visits 2 to 7 bring
		// nothing.
		for (int visit = 1; visit <= 8; visit++)
		{
			if (visit > 1)
			{
				game.CurrentState = Game.State.MainMenu;
			}
			Frames(60);
			Type expected = visit == 1 ? typeof(DailyLoginBonusView) : visit == 8 ? typeof(StarterPackView) : null;
			Assert.Equal(expected, Overlay(game) == null ? null : Overlay(game).GetType());
			if (Overlay(game) != null)
			{
				Click(Overlay(game), visit == 1 ? "CloseClicked" : "CancelClicked");
			}
		}
		// The daily bonus gave one buck, and the starter pack was cancelled.
		Assert.Equal(bucks + 1, game.Director.UserSettings.Currency.Diamonds);
		// The next daily bonus notification is scheduled for a time still ahead.
		Assert.Contains(EtceteraAndroid.Notifications.Values, n => n.ExtraData == "dailyLoginBonusReady" && n.UtcFireTime > DateTime.UtcNow);
	}

	[Fact]
	public void AFinishedLeagueShowsThePlayersPlacePaysItsPrizeAndStartsItsParticipationRunsOver()
	{
		Game game = Boot(true);
		Click(Menu(game), "FacebookLoginClicked");
		Until(() => game.Director.CloudClient.HasValidUser);
		// The 3 runs counted toward the league reward go back to 0 when the league ends.
		game.Director.UserSettings.LeagueParticipationRewards.Runs = 3;
		game.Director.LeagueManager.SubmitScore(3000);
		Until(() => game.Director.LeagueManager.ActiveLeague.Scores.Count == 1);
		CloudServer.EndLeague();
		FiberCtrl.Pool.Run(game.Director.LeagueManager.UpdateActiveLeagueCr());
		Until(() => Overlay(game) is TournamentEndedView);

		Assert.Equal(0, game.Director.UserSettings.LeagueParticipationRewards.Runs);
		TournamentEndedView view = (TournamentEndedView)Overlay(game);
		Assert.Equal("The league has ended!", view.titleLabel.text);
		Assert.Equal("You placed #1", view.placementLabel.text);
		int coins = game.Director.UserSettings.Currency.Coins, bucks = game.Director.UserSettings.Currency.Diamonds;
		Click(view, "ClaimClicked");
		// The prize for first place is 10000 coins and 10 bucks.
		Assert.Equal(coins + 10000, game.Director.UserSettings.Currency.Coins);
		Assert.Equal(bucks + 10, game.Director.UserSettings.Currency.Diamonds);
	}

	[Fact]
	public void TheMenuComesBackFromARunWithItsTournamentOrLeaguePageShowingTheRunWhoseRewardIsClaimed()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		UserSettingsManager settings = game.Director.UserSettings;
		// 4 runs plus the run below make 5 of 5, so the reward can be claimed.
		settings.TournamentParticipationRewards.Runs = 4;
		settings.LeagueParticipationRewards.Runs = 4;
		foreach (Instantiator2 page in new[] { menu.tournament.participationRewardMenuInstantiator, menu.league.participationRewardMenuInstantiator })
		{
			RunTests.StartRun(game);
			RunTests.Die(game);
			EndRun(game);
			ParticipationRewardMenu rewards = page.GetInstanceAs<ParticipationRewardMenu>();
			Assert.Equal("5/5", rewards.progressLabel.text);
			Assert.True(rewards.claimButton.activeSelf);
			int coins = settings.Currency.Coins;
			// The claim is checked without waiting any frames.
			Click(rewards, "ClaimRewardClicked", frames: 0);
			Assert.True(settings.Currency.Coins > coins);
			Assert.False(rewards.claimButton.activeSelf);
			// The next run is a scooter's, from the League tab.
			settings.Boards.Current = settings.Boards.Create(game.Director.boardDatabase.entities.Find(d => d.boardClass == BoardDefinition.BoardClass.Scooter));
			menu.tabs.ShowTab("League");
		}
	}

	[Fact]
	public void PetsAreBoughtWithCoinsSelectedAndComeAlongInTheNextRun()
	{
		Game game = Boot();
		MainMenuView menu = Menu(game);
		PetManager pets = game.Director.UserSettings.Pets;
		// The parrot costs 20000, leaving 5000.
		game.Director.UserSettings.Currency.Coins = 25000;
		Click(menu, "TabClicked", "Pets");

		Click(menu, "PetClicked", "parrot");
		Click(menu, "Buy");
		Assert.Equal(5000, game.Director.UserSettings.Currency.Coins);
		Click(menu, "Deselect");
		Assert.Null(pets.Current);
		Click(menu, "Select");
		Assert.Equal("parrot", pets.Current.Definition.ID);
		PetManager saved = Saved().Pets;
		saved.Initialize(game.Director.petDatabase);
		Assert.Equal("parrot", saved.Current.Definition.ID);

		Click(menu, "TournamentButtonClicked");
		Frames(120);
		Assert.Equal(Game.State.Playing, game.CurrentState);
		// The pet is spawned at the scene root, not under the skater.
		Assert.Null(GameObject.Find("Parrot(Clone)").transform.parent);
	}

	[Fact]
	public void TheServedDaysEventShowsOnItsTabAndItsPrizeIsClaimedOnceComplete()
	{
		Game game = Boot(true);
		DailyEventManager dailyEvent = game.Director.UserSettings.DailyEvent;
		// The day's event comes from the server, so the test waits until its two missions arrive.
		Until(() => dailyEvent.Missions.ActiveMissions.Count == 2);
		MainMenuView menu = Menu(game);
		Click(menu, "TabClicked", "DailyEvent");
		Assert.True(menu.tabs.tabs.Find(tab => tab.name == "DailyEvent").button.gameObject.activeSelf);
		MainMenuDailyEvent page = menu.tabs.GetTab<MainMenuDailyEvent>();
		Assert.Equal("3 bucks", page.prizeLabel.text);
		int bucks = game.Director.UserSettings.Currency.Diamonds;
		// With only 5 of 20 jumps done, the claim pays nothing.
		game.Director.GameEventManager.FireEvent(dailyEvent.Missions.ActiveMissions[0].Definition.Objective, 5);
		Click(menu, "ClaimDailyEventClicked");
		Assert.Equal("Jump 20 times 5/20\nPick up 300 coins 0/300", page.missionsLabel.text);
		Assert.Equal(bucks, game.Director.UserSettings.Currency.Diamonds);

		foreach (Mission mission in dailyEvent.Missions.ActiveMissions)
		{
			game.Director.GameEventManager.FireEvent(mission.Definition.Objective, mission.Definition.Amount);
		}
		Click(menu, "ClaimDailyEventClicked");
		// The second claim pays nothing, so the prize of 3 is given once.
		Click(menu, "ClaimDailyEventClicked");
		Assert.Equal(bucks + 3, game.Director.UserSettings.Currency.Diamonds);
		Assert.False(page.claimButton.activeSelf);
	}

	// The server's next day serves the second event, whose token prize counts toward the token's level.
	[Fact]
	public void TheNextDaysEventComesRoundAndItsTokenPrizeRaisesTheTokensLevel()
	{
		Game game = Boot(true, seed: () => CloudServer.Data.DailyEventsFrom--);
		DailyEventManager dailyEvent = game.Director.UserSettings.DailyEvent;
		Until(() => dailyEvent.Missions.ActiveMissions.Count == 2);
		foreach (Mission mission in dailyEvent.Missions.ActiveMissions)
		{
			game.Director.GameEventManager.FireEvent(mission.Definition.Objective, mission.Definition.Amount);
		}
		MainMenuView menu = Menu(game);
		Click(menu, "TabClicked", "DailyEvent");
		Click(menu, "ClaimDailyEventClicked");
		Assert.Equal(2, game.Director.UserSettings.Tokens.GetTokenLevel("token_mia"));
	}

	[Fact]
	public void TheLoginNagShowsOnTheConfiguredNthVisitAndItsButtonsEndIt()
	{
		Game game = Boot();
		Configuration config = game.Director.ConfigurationManager.Config;
		// The nag shows every 2nd visit, with no minimum time between showings.
		config.LoginNagEveryNthRun = 2;
		config.LoginNagMinInterval = 0;
		for (int visit = 1; visit <= 4; visit++)
		{
			game.CurrentState = Game.State.MainMenu;
			Frames(60);
			Assert.Equal(visit % 2 == 0, Overlay(game) is LoginNagView);
			if (visit == 2)
			{
				// Closing the nag leaves no overlay, and the next nag still comes on visit 4.
				Click(Overlay(game), "CloseClicked");
				Assert.Null(Overlay(game));
			}
		}
		LoginNagView nag = (LoginNagView)Overlay(game);
		Click(nag, "LoginClicked");
		Assert.True(nag.Finished);
		Assert.True(game.Director.FacebookClient.IsSessionValid);
	}
}
