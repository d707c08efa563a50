/*
 * Checks how a player's saved settings start, persist and change. Each test starts from Reset and
 * builds a GameDirector whose UserSettings hold currency, owned characters and boards, pets,
 * boosts, powerups, stats and tokens. Saving writes them to PlayerPrefs under "UserSettings", and
 * a later load reads them back. Restart rebuilds the director over the same prefs, so a test can
 * change progress, save it and check what the next start loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

public class PlayerDataTests
{
	/// <summary>
	/// Rebuilds the director as a new start of the game would. It calls Engine.Reset rather than
	/// the shared Reset, and the saved data is still there to load afterwards.
	/// </summary>
	private static GameDirector Restart()
	{
		Engine.Reset();
		return Director();
	}

	/// <summary>
	/// A first start saves at once. Load reports loaded right after the director is built, with the
	/// same 1000 coins, the active tutorial and the first character "matt", and no Save call is
	/// made.
	/// </summary>
	[Fact]
	public void NewPlayerGetsTheStartingGoodsSavedAtOnce()
	{
		Reset();
		GameDirector director = Director();
		UserSettingsManager settings = director.UserSettings;
		Assert.Equal(1000, settings.Currency.Coins);
		Assert.Equal(5, settings.Currency.Diamonds);
		Assert.True(settings.TutorialActive);
		Assert.Same(director.characterDatabase.entities[0], settings.Characters.Current.Definition);
		Assert.Same(director.boardDatabase.entities[0], settings.Boards.Current.Definition);

		bool loaded;
		UserSettingsManager saved = UserSettingsManager.Load(out loaded);
		Assert.True(loaded);
		Assert.Equal(1000, saved.Currency.Coins);
		Assert.True(saved.TutorialActive);
		Assert.Equal("matt", saved.Characters.Entities[0].DefinitionID);
	}

	[Fact]
	public void ProgressComesBackOnTheNextStart()
	{
		Reset();
		GameDirector director = Director();
		UserSettingsManager s = director.UserSettings;
		s.Currency.Coins = 250;
		s.Currency.Diamonds = 9;
		// Index 1 of each database is a second entry that is not yet owned. Creating it adds it
		// after the first, which is why the owned list comes back as matt, then mia.
		s.Characters.Current = s.Characters.Create(director.characterDatabase.entities[1]);
		s.Boards.Current = s.Boards.Create(director.boardDatabase.entities[1]);
		s.Boards.Current.Level = 3;
		s.Boosts.AddAmountFromShopItemType(ShopItemType.Shield, 2);
		s.Pets.Create(director.petDatabase.entities[1]);
		s.Settings.MusicEnabled = false;
		s.Powerups.UpgradePowerup(PowerupType.Rocket);
		s.Stats.RunCompleted(4200, 800, 35);
		s.Tokens.IncrementToken("token_mia", 2);
		Mission mission = s.Characters.Current.Missions.ActiveMissions[0];
		// One event for the first active mission's objective, so that mission should come back
		// with a progress of 1.
		director.GameEventManager.FireEvent(mission.Definition.Objective);
		s.Save();

		s = Restart().UserSettings;
		Assert.Equal(250, s.Currency.Coins);
		Assert.Equal(9, s.Currency.Diamonds);
		// The drop from 1000 to 250 coins counts as spending: 1000 - 250 = 750.
		Assert.Equal(750, s.Stats.TotalCoinsSpent);
		Assert.Equal(new[] { "matt", "mia" }, s.Characters.Entities.ConvertAll(c => c.DefinitionID));
		Assert.Equal("mia", s.Characters.Current.Definition.ID);
		Assert.Equal("gold_rush", s.Boards.Current.Definition.ID);
		Assert.Equal(3, s.Boards.Current.Level);
		Assert.Equal(2, s.Boosts.GetAmountFromShopItem(ShopItemType.Shield));
		Assert.Equal("parrot", s.Pets.Current.Definition.ID);
		Assert.False(s.Settings.MusicEnabled);
		PowerupType guaranteed;
		Assert.True(s.Powerups.TryGetGuaranteedPickup(out guaranteed));
		Assert.Equal(PowerupType.Rocket, guaranteed);
		Assert.Equal(4200, s.Stats.BestScore);
		Assert.Equal(2, s.Tokens.GetTokenLevel("token_mia"));
		Mission restored = s.Characters.Current.Missions.ActiveMissions[0];
		Assert.Equal(mission.Definition.ID, restored.Definition.ID);
		Assert.Equal(1, restored.Progress);
	}

	[Fact]
	public void ATamperedSaveGivesANewPlayer()
	{
		Reset();
		UserSettingsManager settings = Director().UserSettings;
		settings.Currency.Coins = 3;
		settings.Save();
		string json = PlayerPrefs.GetString("UserSettings");
		// Only the coin value in the saved JSON is changed. The NotEqual check makes sure the text
		// matched, so the test cannot pass without any tampering.
		string tampered = json.Replace("\"coins\":3", "\"coins\":99999");
		Assert.NotEqual(json, tampered);
		PlayerPrefs.SetString("UserSettings", tampered);

		// The edited save is not accepted, so the next start gives the new player's 1000 coins,
		// not 99999 or 3.
		Assert.Equal(1000, Restart().UserSettings.Currency.Coins);
	}

	[Fact]
	public void GameEventsCompleteMissionsAndAchievements()
	{
		Reset();
		GameDirector director = Director();
		CharacterManager characters = director.UserSettings.Characters;
		Assert.Equal(3, characters.Current.Missions.ActiveMissions.Count);
		Mission mission = characters.Current.Missions.ActiveMissions[0];
		Mission completed = null;
		characters.MissionComplete += (manager, m) => completed = m;

		// Amount - 1 in one event leaves the mission one step short. For an amount of 5, for
		// example, four counts do not complete it and the next single event does.
		director.GameEventManager.FireEvent(mission.Definition.Objective, mission.Definition.Amount - 1);
		Assert.Null(completed);
		director.GameEventManager.FireEvent(mission.Definition.Objective);
		Assert.Same(mission, completed);
		Assert.True(mission.IsComplete);

		Mission achievement = null;
		director.UserSettings.Achievements.MissionComplete += (manager, m) => achievement = m;
		// Achievements listen to the same events as missions. Unlocking every board completes the
		// achievement whose ID is every_board.
		director.GameEventManager.FireEvent(GameEventType.UnlockEveryBoard);
		Assert.Equal("every_board", achievement.Definition.ID);
	}

	[Fact]
	public void ClaimingAMissionReplacesItAndFavoursLevelUpMissions()
	{
		Reset();
		MissionManager missions = Director().UserSettings.Characters.Current.Missions;
		// Level-up missions are removed first, so any level-up mission among the active ones
		// afterwards must be the new pick, which shows the preference.
		missions.ActiveMissions.RemoveAll(m => m.Definition.IsLevelUpMission);
		int count = missions.ActiveMissions.Count;
		Mission claimed = missions.ActiveMissions[0];

		Mission next = missions.ResolveMissionAndCreateNew(claimed, true);

		Assert.True(next.Definition.IsLevelUpMission);
		Assert.DoesNotContain(claimed, missions.ActiveMissions);
		Assert.Equal(count, missions.ActiveMissions.Count);
		// The number of distinct IDs equals the list count, so the new mission does not repeat one
		// that is still active.
		Assert.Equal(count, new HashSet<string>(missions.ActiveMissions.ConvertAll(m => m.ID)).Count);
	}

	[Fact]
	public void OwningEveryCharacterOrBoardRaisesTheUnlockAllEvent()
	{
		Game game = Boot();
		GameDirector director = game.Director;
		List<GameEventType> events = new List<GameEventType>();
		director.GameEventManager.OnEvent += (manager, e, amount, absolute) => events.Add(e);
		UserSettingsManager s = director.UserSettings;
		int created = 0;
		s.Characters.OnEntityCreated += (manager, c) => created++;

		director.characterDatabase.entities.FindAll(d => s.Characters.GetEntityFromDefinition(d) == null).ForEach(d => s.Characters.Create(d));
		director.boardDatabase.entities.FindAll(d => s.Boards.GetEntityFromDefinition(d) == null).ForEach(d => s.Boards.Create(d));

		// One character is owned from the start, so only the others raise OnEntityCreated.
		Assert.Equal(director.characterDatabase.entities.Count - 1, created);
		// Each unlock-all event is raised once, when the last missing entry of its kind is
		// created. Characters come before boards because they are created first here.
		Assert.Equal(new[] { GameEventType.UnlockEveryCharacter, GameEventType.UnlockEveryBoard }, events);
		// The run reads its abilities from the current board and character.
		s.Boards.Current = s.Boards.GetEntityFromDefinition(director.boardDatabase.FindBoardDefinitionWithPartialInAppId("ufo_board"));
		s.Characters.Current = s.Characters.Entities.Find(c => c.Definition.Ability == SpecialAbility.TripleJump);
		Assert.True(game.IsSpecialAbilityActive(SpecialAbility.HoverJump));
		Assert.True(game.IsSpecialAbilityActive(SpecialAbility.TripleJump));
		Assert.False(game.IsSpecialAbilityActive(SpecialAbility.FreeShield));
	}

	[Fact]
	public void SpendingRaisesCurrencyEventsAndStatsRecordRuns()
	{
		Reset();
		UserSettingsManager s = Director().UserSettings;
		List<string> changes = new List<string>();
		s.Currency.CoinsChanged += (c, before, after) => changes.Add("coins " + before + " " + after);
		s.Currency.DiamondChanged += (c, before, after) => changes.Add("bucks " + before + " " + after);

		s.Currency.Coins -= 300;
		s.Currency.Diamonds += 2;
		// Adding zero raises no CoinsChanged, which is why only two changes are listed.
		s.Currency.Coins += 0;
		s.Stats.RunCompleted(1200, 300, 20);
		s.Stats.RunCompleted(900, 450, 10);

		Assert.Equal(new[] { "coins 1000 700", "bucks 5 7" }, changes);
		Assert.Equal(300, s.Stats.TotalCoinsSpent);
		Assert.Equal(7, s.Stats.TotalBucksEarned);
		Assert.Equal(2, s.Stats.TotalRuns);
		Assert.Equal(1200, s.Stats.BestScore);
		Assert.Equal(450, s.Stats.BestDistance);
		// 1050 is the mean of the two scores: (1200 + 900) / 2. The best distance, 450, comes from
		// the second run, while the best score comes from the first.
		Assert.Equal(1050, s.Stats.AverageScore);
	}

	[Fact]
	public void PowerupUpgradesPassAGateForBucksAndUnlockAGuaranteedPickup()
	{
		Reset();
		PowerupSettingsManager powerups = Director().UserSettings.Powerups;
		ShopItem levelUp = new ShopItem { Type = ShopItemType.PowerupLevelup, PowerupType = PowerupType.Shield };
		PowerupType guaranteed;
		Assert.False(powerups.TryGetGuaranteedPickup(out guaranteed));

		powerups.UpgradePowerup(PowerupType.Shield);
		Assert.True(powerups.TryGetGuaranteedPickup(out guaranteed));
		Assert.Equal(PowerupType.Shield, guaranteed);
		powerups.RemoveGuaranteedPickup(PowerupType.Shield);
		Assert.False(powerups.TryGetGuaranteedPickup(out guaranteed));

		// Until the level reaches GateSize, a level-up of this powerup costs no diamonds.
		while (powerups.GetPowerupLevel(PowerupType.Shield) < PowerupSettingsManager.GateSize)
		{
			Assert.Equal(0, levelUp.DiamondPrice);
			powerups.UpgradePowerup(PowerupType.Shield);
		}
		// At the gate a level-up costs 5 diamonds and the gate index is still 0. One more upgrade
		// passes the gate: the price returns to 0 and the index becomes 1.
		Assert.Equal(5, levelUp.DiamondPrice);
		Assert.Equal(0, powerups.GetUpgradeGate(PowerupType.Shield));
		powerups.UpgradePowerup(PowerupType.Shield);
		Assert.Equal(0, levelUp.DiamondPrice);
		Assert.Equal(1, powerups.GetUpgradeGate(PowerupType.Shield));
	}
}
