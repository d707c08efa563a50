/*
 * Plays runs frame by frame through the test engine, from the menu through boost selection into
 * the run. Tests then build small scenes by hand: roofs with box colliders high above the level,
 * elements from the element database registered with the spawner, and the skater moved onto them.
 * They feed key and mouse input, wait with Until and Frames, and check movement, scoring, deaths,
 * continues, power-ups, boosts, pets, super skate and tokens. Die and EndRun end runs, so one game
 * can start several runs in turn.
 */
using System;
using UnityEngine;
using Xunit;
using static TestGame;

public class RunTests
{
	// Starts a run from the menu and skips the boosts.
	internal static Game StartRun(Game game = null)
	{
		// A null game boots a new one. Passing the game from an ended run starts its next run on
		// the same director and settings. The clicks use frames: 0 and leave the waiting to Until.
		game = game ?? Boot();
		Click(game.GameMenu.GetView<MainMenuView>(), "PlayClicked", frames: 0);
		Until(() => game.InBoostSelectionMode);
		Assert.IsType<BoostView>(game.GameMenu.OverlayViews.ActiveView);
		Click(game.GameMenu.GetView<BoostView>(), "GoClicked", frames: 0);
		Until(() => !game.InBoostSelectionMode);
		return game;
	}

	// A roof high above the level, for the skater to be put on.
	private static GameObject Roof(string name, float fromX, float toX, float top)
	{
		GameObject roof = new GameObject(name);
		// The box is 10 high and centred 5 below top, so its upper face lies exactly at top and
		// spans fromX to toX. For example, 995 to 1005 at 50 gives a centre of (1000, 45) and a
		// width of 10.
		roof.transform.position = new Vector3((fromX + toX) * 0.5f, top - 5f, 0f);
		roof.AddComponent<BoxCollider>().size = new Vector3(toX - fromX, 10f, 4f);
		return roof;
	}

	private static T Element<T>(Game game, string name, Vector3 position) where T : GameElementTraits
	{
		GameObject prefab = GameElementDatabase.GetDatabase().prefabs.Find(p => p.name == name);
		T element = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<T>();
		element.transform.position = position;
		// EnterGame and the add to SpawnedElements make the hand-placed element take part in the
		// run like a spawned one.
		element.EnterGame(game, 0);
		game.LevelSpawner.GameElementSpawner.SpawnedElements.Add(element);
		return element;
	}

	// Runs the skater into a spy cam on the level, or into the gap it may jump towards.
	internal static void Die(Game game)
	{
		Vector3 position = game.Player.transform.position;
		// The cam is placed 1.5 ahead, at the height where the skater last stood on ground, so it
		// stays in the path even while the skater is in the air.
		Element<SpyCam>(game, "SpyCam", new Vector3(position.x + 1.5f, game.Player.LastGroundedPosition.y, 0f));
		Until(() => game.GameMenu.OverlayViews.ActiveView is ContinueView);
	}

	private static void PutOnRoof(Game game, float x, float y)
	{
		// The 0.01 lift puts the skater just above the roof face rather than inside it.
		game.Player.SetPosition(new Vector3(x, y + 0.01f, 0f));
		// Keeps the camera's distance in step with the moved skater.
		game.Session.CameraDistance = game.Session.SkateDistance;
	}

	/// <summary>
	/// The roofs at 995-1005 and 1007-1030 leave a 2-unit gap. Space is pressed past 1004.4, near
	/// the edge, and a click follows 15 frames later during the jump. A height between 50 and 50.05
	/// past 1009 means the skater stands on the second roof.
	/// </summary>
	[Fact]
	public void JumpsCarryTheSkaterOverAGapAndARailGivesTheGrindBonus()
	{
		Game game = StartRun();
		Roof("roof1", 995f, 1005f, 50f);
		Roof("roof2", 1007f, 1030f, 50f);
		PutOnRoof(game, 1000f, 50f);
		Until(() => game.Player.transform.position.x > 1004.4f);
		Input.SetKey(KeyCode.Space, true);
		Frames(1);
		Input.SetKey(KeyCode.Space, false);
		Frames(15);
		Input.SetMouseButton(true);
		Frames(1);
		Input.SetMouseButton(false);
		Until(() => game.Player.transform.position.x > 1009f);
		Assert.InRange(game.Player.transform.position.y, 50f, 50.05f);
		Assert.True(game.Session.StreakScore > 0);

		// The rail is centred at 1016, 0.5 above the roof and stretched four times along x. The
		// skater is dropped just above it and behind its middle.
		Element<Prop>(game, "GrindRail", new Vector3(1016f, 50.5f, 0f)).transform.localScale = new Vector3(4f, 1f, 1f);
		game.Player.SetPosition(new Vector3(1014.5f, 50.7f, 0f));
		Until(() => game.Player.IsGrinding);
		Until(() => game.Session.GrindScore > 0);
		Assert.False(game.Player.IsDead);
	}

	[Fact]
	public void TheNextRunStartsFromTheStartSceneWhereverTheLastRunEnded()
	{
		Game game = StartRun();
		Roof("far", 995f, 1005f, 50f);
		PutOnRoof(game, 1000f, 50f);
		Frames(60);
		Die(game);
		EndRun(game);
		StartRun(game);
		Frames(180);
		Assert.Equal(Game.State.Playing, game.CurrentState);
	}

	[Fact]
	public void ConesTripTheSkaterAndSpyCamsBounceFromAboveAndKillFromTheSide()
	{
		Game game = StartRun();
		Roof("roof", 995f, 1100f, 50f);
		PutOnRoof(game, 1000f, 50f);
		// The cone one unit ahead only trips the skater, who stumbles without dying.
		Element<TrafficCone>(game, "TrafficCone", new Vector3(1001f, 50f, 0f));
		Until(() => game.Player.IsStumbling);

		SpyCam high = Element<SpyCam>(game, "SpyCam", new Vector3(1010f, 50f, 0f));
		float score = game.Session.Score;
		// Dropped 0.65 above the cam and just short of it, the skater lands on it. The score rises
		// by PointsPerEnemy, with up to 5 more over the five frames, and the skater bounces above
		// 50.8 alive.
		game.Player.SetPosition(new Vector3(1009.8f, 50.65f, 0f));
		Frames(5);
		Assert.InRange(game.Session.Score - score, game.Settings.PointsPerEnemy, game.Settings.PointsPerEnemy + 5);
		Assert.True(game.Player.transform.position.y > 50.8f && !game.Player.IsDead);

		// This cam, two units ahead at roof height, is met from the side, which kills with the
		// Spycam death type.
		Element<SpyCam>(game, "SpyCam", new Vector3(1020f, 50f, 0f));
		PutOnRoof(game, 1018f, 50f);
		Until(() => game.Player.IsDead);
		Assert.Equal(GameSession.GameDeathType.Spycam, game.Session.DeathType);
	}

	[Fact]
	public void WaterDrownsAndAFallOffTheRoofsFallsDownBeforeTheContinueIsOffered()
	{
		Game game = StartRun();
		Roof("roof", 995f, 1005f, 50f);
		// The water zone lies just past the roof's end at 1005, so running off the edge drops the
		// skater into it.
		Element<WaterZone>(game, "WaterZone", new Vector3(1006f, 49.5f, 0f));
		PutOnRoof(game, 1003f, 50f);
		Until(() => game.Player.IsDrowning);
		Until(() => game.GameMenu.OverlayViews.ActiveView is ContinueView);
		Assert.Equal(Game.State.Playing, game.CurrentState);
		EndRun(game);

		game = StartRun();
		// Running off this roof at -20 puts the game into the FallingDown state, and for 30 frames
		// no overlay is shown before the continue view appears.
		Roof("roof", 995f, 1005f, -20f);
		PutOnRoof(game, 1003f, -20f);
		Until(() => game.CurrentState == Game.State.FallingDown);
		Frames(30);
		Assert.Null(game.GameMenu.OverlayViews.ActiveView);
		Until(() => game.GameMenu.OverlayViews.ActiveView is ContinueView);
		Assert.Equal(GameSession.GameDeathType.Falling, game.Session.DeathType);
	}

	[Fact]
	public void TheHelicopterWarnsThenFiresAMissileThatKills()
	{
		Game game = StartRun();
		Roof("roof", 995f, 1200f, 50f);
		PutOnRoof(game, 1000f, 50f);
		// The long roof keeps the skater alive until the helicopter acts. The warning sign comes
		// first, and the missile kills within the next 120 frames.
		Until(() => UnityEngine.Object.FindObjectOfType<InGameViewWarningSign>() != null);
		Assert.False(game.Player.IsDead);
		Until(() => game.Player.IsDead, 120);
		Assert.Equal(GameSession.GameDeathType.Missile, game.Session.DeathType);
		Assert.Empty(Engine.Errors);
	}

	// Flies the continued skater over a guard on the track until it lands on the landing level's module.
	private static void FlyOverAGuard(Game game)
	{
		// The 30 frames let the flight get under way before a guard is put 3 units ahead at ground
		// height. Touching it would fail the closing IsDead check.
		Until(() => game.Player.IsResurrecting);
		Frames(30);
		Vector3 position = game.Player.transform.position;
		Element<Swat>(game, "Swat", new Vector3(position.x + 3f, game.Player.LastGroundedPosition.y, 0f));
		Until(() => !game.Player.IsResurrecting);
		// When the flight ends, the current module is the first module of the landing level's
		// first pool.
		Assert.Equal(game.Settings.SuperSkateLandingLevel.pools[0].modules[0].module, game.LevelSpawner.GameElementSpawner.CurrentModule.ID);
		Assert.False(game.Player.IsDead);
	}

	[Fact]
	public void AContinueIsFreeByVideoOnceThenCostsTwoThenFourBucksAndFliesOverTheTrackToTheLandingToSkateOn()
	{
		Game game = StartRun();
		UserSettingsManager settings = game.Director.UserSettings;
		settings.Currency.Diamonds = 10;
		Die(game);
		ContinueView view = (ContinueView)game.GameMenu.OverlayViews.ActiveView;
		Assert.True(view.freeContinuePivot.activeSelf);
		Click(view, "FreeContinueClicked", frames: 0);
		FlyOverAGuard(game);
		Assert.Equal(10, settings.Currency.Diamonds);

		Die(game);
		Assert.False(view.freeContinuePivot.activeSelf);
		Assert.Contains("2", view.priceLabel.text);
		EndRun(game);

		StartRun(game);
		Die(game);
		Click(view, "ContinueClicked", frames: 0);
		FlyOverAGuard(game);
		Assert.Equal(8, settings.Currency.Diamonds);
		// ContinuesUsed is 1, counting only the continue paid in this run; the free one came in
		// the earlier run.
		Assert.Equal(1, game.Session.ContinuesUsed);

		// Continued after a death on the landing modules, the skater lands there again and skates on past them.
		Die(game);
		Assert.Contains("4", view.priceLabel.text);
		// With the helicopter stopped, the check covers only the landing and the skate past the
		// landing modules.
		game.Helicopter.enabled = false;
		Click(view, "ContinueClicked", frames: 0);
		Until(() => game.LevelSpawner.GameElementSpawner.CurrentModule.ID != game.Settings.SuperSkateLandingLevel.pools[0].modules[0].module);
		Assert.False(game.Player.IsDead);
		Assert.Equal(4, settings.Currency.Diamonds);

		Die(game);
		settings.Currency.Diamonds = 3;
		Click(view, "ContinueClicked");
		Assert.IsType<OutOfBucksView>(Overlay(game));
		Click(Overlay(game), "CloseClicked");
		EndRun(game);
		Assert.Equal(3, settings.Currency.Diamonds);
	}

	[Fact]
	public void TheRunsResultsAreSavedAndANewBestScoreIsCelebrated()
	{
		Game game = StartRun();
		UserSettingsManager settings = game.Director.UserSettings;
		int coins = settings.Currency.Coins;
		Frames(120);
		game.Session.Coins = 7;
		Die(game);
		// Cancelling the continue ends the run and leads to the new high score view.
		Click(game.GameMenu.OverlayViews.ActiveView, "CancelClicked", frames: 0);
		Until(() => game.GameMenu.OverlayViews.ActiveView is NewHighScoreView);
		int score = game.Session.FinalScoreAfterGameOverView;
		Assert.True(score > 0);
		Assert.Equal(score, settings.Stats.BestScore);
		Assert.Equal(1, settings.Stats.TotalRuns);
		// The session coins and streak coins are added to the balance held before the run.
		Assert.Equal(coins + game.Session.Coins + game.Session.StreakCoins, settings.Currency.Coins);
		bool loaded;
		// Loading the save shows the run was already written, not only held in memory.
		Assert.Equal(1, UserSettingsManager.Load(out loaded).Stats.TotalRuns);
		Click(game.GameMenu.OverlayViews.ActiveView, "CloseClicked", frames: 0);
		Until(() => game.CurrentState == Game.State.MainMenu);
	}

	[Fact]
	public void TheFirstRunIsTheTutorialWithTheHelicopterAndLeavingTheAppPausesIt()
	{
		// A new player's first start goes straight into the run without a menu click, and the
		// helicopter is active.
		Game game = Boot(player: Player.New);
		Assert.True(game.Director.UserSettings.TutorialActive);
		Until(() => game.GameMenu.MainViews.ActiveView is InGameView);
		Assert.True(game.Helicopter.gameObject.activeSelf);
		// Pausing the application pauses the game and opens the pause menu; resuming from that
		// menu unpauses it.
		Engine.SendToAll("OnApplicationPause", true);
		Frames(2);
		Assert.True(game.Paused);
		Assert.IsType<PauseMenuView>(game.GameMenu.OverlayViews.ActiveView);
		Click(game.GameMenu.OverlayViews.ActiveView, "ResumeClicked", frames: 0);
		Frames(2);
		Assert.False(game.Paused);
		PlayTutorial(game);
		Assert.True(game.Session.Coins > 0);
	}

	[Fact]
	public void PowerUpsRunForTheirLevelsTimeTheMagnetPullsCoinsAndTheCloudCarriesOverAGap()
	{
		Game game = StartRun();
		int multiple = 0;
		// Counts MultiplePowerupsActivated events. One is expected, when the cloud starts while
		// the magnet is still running.
		game.Director.GameEventManager.OnEvent += (m, e, amount, absolute) => multiple += e == GameEventType.MultiplePowerupsActivated ? 1 : 0;
		// The coin sits 0.8 ahead of the skater and 1.4 above, and the magnet's pull has to
		// collect it within 20 frames.
		Element<Coin>(game, "Coin", game.Player.transform.position + new Vector3(0.8f, 1.4f, 0f));
		int coins = game.Session.Coins;
		Powerup magnet = game.UsePowerup(game.Powerups.GetPowerupGUIDFromType(PowerupType.Magnet), game.Player);
		Assert.Equal(8f, magnet.TimeLeft);
		Until(() => game.Session.Coins == coins + 1, 20);

		Roof("roof1", 995f, 1005f, 50f);
		Roof("roof2", 1011f, 1040f, 50f);
		// The cloud bridge spans the 6-unit gap between the roofs at 1005 and 1011. Standing near
		// 50 past 1013 means the cloud carried the skater across.
		Element<CloudBridge>(game, "CloudBridge", new Vector3(1008f, 49.5f, 0f));
		PutOnRoof(game, 1000f, 50f);
		game.UsePowerup(game.Powerups.GetPowerupGUIDFromType(PowerupType.Cloud), game.Player);
		Assert.Equal(1, multiple);
		Until(() => game.Player.transform.position.x > 1013f);
		Assert.InRange(game.Player.transform.position.y, 49.9f, 50.1f);
		Assert.False(game.Player.IsDead);
		// 300 more frames let the magnet's 8 seconds run out.
		Frames(300);
		Assert.False(game.Player.IsPowerUpActive(PowerupType.Magnet));
	}

	[Fact]
	public void BoostsBoughtOrGivenByVideoAreUsedAtTheStartAndTheShieldCancelsAGameOver()
	{
		Game game = Boot();
		UserSettingsManager settings = game.Director.UserSettings;
		Click(game.GameMenu.GetView<MainMenuView>(), "PlayClicked", frames: 0);
		Until(() => game.InBoostSelectionMode);
		// The shield is bought with its button and one more boost comes from the free video
		// button; the test waits until two boosts are activated.
		BoostMenu menu = game.GameMenu.GetView<BoostView>().boostMenu;
		BoostMenuButton shield = Array.Find(menu.GetComponentsInChildren<BoostMenuButton>(), b => b.BoostDefinition.shopItemType == ShopItemType.Shield);
		Click(shield, "Clicked", frames: 0);
		Until(() => shield.Boost.Amount == 1);
		Click(menu, "FreeBoostClicked", frames: 0);
		Until(() => settings.Boosts.Entities.FindAll(b => b.IsActivated).Count == 2);
		Click(game.GameMenu.GetView<BoostView>(), "GoClicked", frames: 0);
		Until(() => !game.InBoostSelectionMode);
		Assert.Equal(2, game.Player.ActiveBoosts.Count);
		// Go moves both activated boosts to the skater and leaves every boost at amount 0 and not
		// activated.
		Assert.True(settings.Boosts.Entities.TrueForAll(b => b.Amount == 0 && !b.IsActivated));

		// The fall off a low roof would end the run, but the shield cancels it: the state goes
		// from FallingDown back to Playing with no continue offer.
		Roof("roof", 995f, 1005f, -20f);
		PutOnRoof(game, 1003f, -20f);
		Until(() => game.CurrentState == Game.State.FallingDown);
		Until(() => game.CurrentState == Game.State.Playing);
		Assert.False(game.Player.IsDead);
		Assert.Null(game.GameMenu.OverlayViews.ActiveView);
	}

	[Fact]
	public void TheCurrentPetComesAlongInTheRun()
	{
		Game game = Boot();
		PetManager pets = game.Director.UserSettings.Pets;
		// The first pet is created and made current before the run starts.
		pets.Current = pets.Create(game.Director.petDatabase.entities[0]);
		StartRun(game);
		Roof("roof", 995f, 1100f, 50f);
		PutOnRoof(game, 1000f, 50f);
		PetBehaviour pet = UnityEngine.Object.FindObjectOfType<PetBehaviour>();
		Frames(60);
		Assert.True(pet.gameObject.activeInHierarchy);
		// The pet follows 0.5 to 2 units behind the skater.
		Assert.InRange(game.Player.transform.position.x - pet.transform.position.x, 0.5f, 2f);
	}

	[Fact]
	public void TheWordsLastLetterStartsSuperSkateWhichFliesWithoutHarmThenTheNextWordComes()
	{
		Game game = StartRun();
		GameSessionSuperSkate superSkate = game.Session.SuperSkate;
		string word = superSkate.Word;
		// Collecting as many letters as the word has starts super skate mode.
		for (int i = 0; i < word.Length; i++)
		{
			superSkate.CollectLetter();
		}
		Frames(2);
		Assert.True(game.Player.SuperSkateModeActive);
		Assert.IsType<SuperSkateView>(game.GameMenu.OverlayViews.ActiveView);
		Frames(200);
		// A spy cam hit does not kill during super skate, and holding space then raises the
		// skater.
		game.Player.Hit(GameSession.GameDeathType.Spycam, true);
		Assert.False(game.Player.IsDead);
		float y = game.Player.transform.position.y;
		Input.SetKey(KeyCode.Space, true);
		Frames(30);
		Input.SetKey(KeyCode.Space, false);
		Assert.True(game.Player.transform.position.y > y);
		Until(() => !game.Player.SuperSkateModeActive);
		// When the mode ends, a new and different word is drawn and the activation counter stands
		// at 1.
		Assert.False(string.IsNullOrEmpty(superSkate.Word));
		Assert.NotEqual(word, superSkate.Word);
		Assert.Equal(1, superSkate.ActivatedCounter);
	}

	[Fact]
	public void ARunsTokenPickedUpUnlocksItsBoardOrCharacterAtTheGameOver()
	{
		Game game = StartRun();
		TokenManager tokens = game.Director.UserSettings.Tokens;
		// BeginRun may choose no token, so it is called again until the run has one.
		while (tokens.TokenThisRun == null)
		{
			tokens.BeginRun(game);
		}
		TokenDefinition token = tokens.TokenThisRun;
		// The count is left one short of the token's amount, so picking it up in this run unlocks
		// it.
		tokens.IncrementToken(token.ID, token.Amount - 1);
		game.Session.SkateDistance = 1000f;
		Roof("roof", 995f, 1010f, 50f);
		PutOnRoof(game, 1000f, 50f);
		// The test expects touching this letter element beside the skater to pick up the run's
		// token.
		Element<SuperSkateLetter>(game, "SuperSkateLetter", new Vector3(1001f, 50.3f, 0f));
		Until(() => tokens.TokenPickedUp == token);
		Assert.True(tokens.IsTokenUnlocked(token));

		Die(game);
		Click(game.GameMenu.OverlayViews.ActiveView, "CancelClicked", frames: 0);
		Until(() => game.CurrentState != Game.State.Playing);
		// At the game over, the board or character of the unlocked token becomes current.
		bool board = game.Director.UserSettings.Boards.Current.Definition.TokenID == token.ID;
		bool character = game.Director.UserSettings.Characters.Current.Definition.TokenID == token.ID;
		Assert.True(board || character);
	}
}
