/*
 * Lays levels from module pools through the game's spawners and drives the skater over them. It
 * checks placement, element lifetimes, coin counting, the module series, the module editor's saved
 * state and whole runs. Helpers build pools and levels, boot the game on a chosen level and move a
 * camera to lay modules up to a point. Tap decides a player's tap from the elements around the
 * skater, and Skate feeds those taps in frame by frame until a condition holds, failing if the
 * skater dies or 1500 frames pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;

public class LevelTests
{
	static ModulePool Pool(int count, params string[] ids)
	{
		// Each id becomes one pool item; in the series test, a pool with count 4 gives four
		// modules per pass.
		return new ModulePool { Count = count, modules = ids.Select(id => new ModulePoolItem { module = id }).ToList() };
	}

	static Level Level(params ModulePool[] pools)
	{
		return new Level { pools = pools.ToList() };
	}

	// The game booted to its menu with the level laid as Game.Load lays the level it is told to play.
	static Game World(Level level, out Camera camera)
	{
		// The level is set only for this boot and cleared right after, so later boots are not
		// given it.
		Game.PlayThisLevel = level;
		Game game = Boot();
		Game.PlayThisLevel = null;
		camera = new GameObject("Camera").AddComponent<Camera>();
		return game;
	}

	static void Lay(Game game, Camera camera, float x)
	{
		// Moving the camera and updating from it lays modules ahead of x and removes the elements
		// left behind it.
		camera.transform.position = new Vector3(x, 0, -10);
		game.UpdateModulesFromCamera(camera, x, true);
	}

	[Fact]
	public void TheLevelIsLaidAheadOfTheCameraWithTheOtherLayersFollowingAndRemovedBehindIt()
	{
		Level level = Level(Pool(1, "Flat"), Pool(2, "Steps", "Rail"));
		level.additionalLevel = Level(Pool(1, "Street"));
		level.additionalModuleEveryMin = 3;
		level.additionalModuleEveryMax = 4;
		Game game = World(level, out Camera camera);
		game.Session = new GameSession();
		ModuleGameElementSpawner layer = game.LevelSpawner.GameElementSpawner;
		game.ResetModules();

		List<ModuleGameElementSpawner.ModuleInfo> laid = new List<ModuleGameElementSpawner.ModuleInfo>();
		// The camera moves in steps of 0.5 up to 299.5, and each module that becomes current is
		// recorded once; at every step the middle ground layer must sit at the level layer's
		// height.
		for (float x = 0; x < 300; x += 0.5f)
		{
			Lay(game, camera, x);
			if (layer.CurrentModuleInfo != null && layer.CurrentModuleInfo != laid.LastOrDefault())
				laid.Add(layer.CurrentModuleInfo);
			Assert.Equal(layer.SpawnedPosition.y, game.MiddleGroundSpawner.GameElementSpawner.SpawnedPosition.y);
		}

		// The first module is Boost at (4, 0, 0), though no pool names it.
		Assert.Equal("Boost", laid[0].module.ID);
		Assert.Equal(new Vector3(4, 0, 0), laid[0].position);
		for (int i = 1; i < laid.Count; i++)
		{
			// Street falls on every third entry after the first (3, 6, 9 and so on). Each module
			// starts at the previous one's end with its height floored at -5, so a previous end at
			// y -7 gives a start at -5.
			Assert.Equal(i % 3 == 0, laid[i].module.ID == "Street");
			Assert.Equal(laid[i - 1].EndPosition.x, laid[i].position.x);
			Assert.Equal(Mathf.Max(laid[i - 1].EndPosition.y, -5), laid[i].position.y);
		}
		BetterList<GameElementTraits> spawned = layer.SpawnedElements;
		for (int i = 0; i < spawned.size; i++)
			Assert.True(spawned[i].transform.position.x > 300 - 25 - 16);

		// With the tutorial on, the cleared layer laid again at 500 starts with the Tutorial
		// module.
		game.Director.UserSettings.TutorialActive = true;
		layer.Clear(new Vector3(500, 0, 0));
		game.ResetModules();
		Lay(game, camera, 500);
		Assert.Equal("Tutorial", layer.CurrentModule.ID);
	}

	[Fact]
	public void ElementsEnterWithTheirStoredValuesAreUpdatedAndExitWhenLeftBehind()
	{
		Game game = World(Level(Pool(1, "Guard")), out Camera camera);
		game.Session = new GameSession();
		List<GameEventType> events = new List<GameEventType>();
		game.Director.GameEventManager.OnEvent += (manager, gameEvent, amount, absolute) => events.Add(gameEvent);
		// OnCollision is private, so it is read by reflection to see which elements are subscribed
		// to the player's collisions.
		FieldInfo onCollision = typeof(GamePlayer).GetField("OnCollision", BindingFlags.NonPublic | BindingFlags.Instance);
		Lay(game, camera, 0);

		BetterList<GameElementTraits> spawned = game.LevelSpawner.GameElementSpawner.SpawnedElements;
		Swat swat = Enumerable.Range(0, spawned.size).Select(i => spawned[i]).OfType<Swat>().First();
		Assert.Equal(14f, swat.transform.position.x);
		Assert.Equal(6f, swat.DistanceToPlayer);
		Assert.Contains(swat, ((Delegate)onCollision.GetValue(game.Player)).GetInvocationList().Select(h => h.Target));

		// With the player put at 15, past the swat at 14, laying again raises JumpOverSwat; laying
		// at 100 leaves the swat behind, so it is deactivated and unsubscribed.
		game.Player.transform.position = new Vector3(15, 0, 0);
		Lay(game, camera, 0);
		Assert.Contains(GameEventType.JumpOverSwat, events);

		Lay(game, camera, 100);
		Assert.False(swat.gameObject.activeSelf);
		Assert.DoesNotContain(swat, ((Delegate)onCollision.GetValue(game.Player)).GetInvocationList().Select(h => h.Target));
	}

	[Fact]
	public void ACoinTouchedByThePlayerCountsOnceAndCoinsLeftBehindAreMissed()
	{
		Game game = World(Level(Pool(1, "Flat")), out Camera camera);
		game.Session = new GameSession();
		Lay(game, camera, 0);
		BetterList<GameElementTraits> spawned = game.LevelSpawner.GameElementSpawner.SpawnedElements;
		Coin coin = Enumerable.Range(0, spawned.size).Select(i => spawned[i]).OfType<Coin>().First();
		// A CharacterController placed on the coin makes the stepped frame count the touch; a
		// second Pickup call does not count it again.
		game.Player.gameObject.AddComponent<CharacterController>().transform.position = coin.transform.position;
		Engine.Step();
		Assert.Equal(1, game.Session.Coins);
		coin.Pickup(false);
		Assert.Equal(1, game.Session.Coins);

		// Laying at 45.5 leaves the remaining coin streaks behind, and four of them are counted as
		// missed.
		Lay(game, camera, 45.5f);
		Assert.Equal(4, game.Session.CoinStreaksMissed);
	}

	[Fact]
	public void TheSeriesWalksThePoolsWithoutRepeatsAndMixesInTheAdditionalLevel()
	{
		Reset();
		Level level = Level(Pool(1, "Boost"), Pool(4, "Flat", "Steps", "Rail", "Guard", "Camera", "Powerup", "CloudBridge", "Office"));
		level.additionalLevel = Level(Pool(1, "Pier"));
		level.additionalModuleEveryMin = 3;
		level.additionalModuleEveryMax = 4;
		LevelModuleSpawner spawner = new LevelModuleSpawner();
		spawner.SetLevel(level);
		spawner.SetModuleDatabase(Resources.Load<ModuleDatabase>("ModuleDatabase"));

		// Of sixty modules, Pier comes at indexes 2, 5, 8 and so on, twenty in all. The forty left
		// run in cycles of five: one Boost, then four from the count-4 pool, each of those four
		// different from the one before it.
		List<string> series = Enumerable.Range(0, 60).Select(i => spawner.GetNextModule().ID).ToList();
		for (int i = 0; i < series.Count; i++)
			Assert.Equal(i % 3 == 2, series[i] == "Pier");
		series.RemoveAll(id => id == "Pier");
		for (int i = 0; i < series.Count; i++)
		{
			Assert.Equal(i % 5 == 0, series[i] == "Boost");
			if (i % 5 > 1)
				Assert.NotEqual(series[i - 1], series[i]);
		}
	}

	[Fact]
	public void TheModuleEditorStateSurvivesARoundTripThroughPlayerPrefs()
	{
		Reset();
		ModuleNode root = new ModuleNode { prefabFile = "Modules" };
		ModuleNode roof = new ModuleNode { prefabFile = "Modules/Roof.prefab", path = "Modules/Roof" };
		root.children.Add(roof);
		ModuleLayer layer = new ModuleLayer { selectedModule = roof, scrollPosition = new Vector2(3, 4) };
		layer.SetUnfolded(roof, true);
		// Two layers are saved, the first left empty. On load the selected module is found again
		// in the root's tree, the same instance as Assert.Same shows, and the empty layer gets
		// none.
		ModuleEditorClasses.Save(new List<ModuleLayer> { new ModuleLayer(), layer }, new WindowModuleState { filterGameElement = "Coin", filterFoldOut = true });

		List<ModuleLayer> loaded = new List<ModuleLayer> { new ModuleLayer(), new ModuleLayer() };
		WindowModuleState state = ModuleEditorClasses.Load(loaded, root);
		Assert.Equal("Coin", state.filterGameElement);
		Assert.True(state.filterFoldOut);
		Assert.Null(loaded[0].selectedModule);
		Assert.Same(roof, loaded[1].selectedModule);
		Assert.Equal(new Vector2(3, 4), loaded[1].scrollPosition);
		Assert.True(loaded[1].IsUnfolded(roof));
	}

	// A player's taps: at a roof's end or before what stands in the way, again when falling into a gap, and twice at a guard.
	static bool Tap(Game game, ref int jumps)
	{
		GamePlayer player = game.Player;
		Vector3 p = player.transform.position;
		BetterList<GameElementTraits> spawned = game.LevelSpawner.GameElementSpawner.SpawnedElements;
		List<Bounds> roofs = new List<Bounds>();
		// Each spawned Prop with a BoxCollider counts as a roof, by its bounds.
		for (int i = 0; i < spawned.size; i++)
		{
			BoxCollider box = spawned[i] is Prop ? spawned[i].GetComponent<BoxCollider>() : null;
			if (box != null)
				roofs.Add(box.bounds);
		}
		// ground(x) holds when a roof spans x with its top from 1.5 below to 0.05 above the
		// skater's y. With the skater at y 2, a roof top at 1 is ground and one at 0.4 is not.
		Func<float, bool> ground = x => roofs.Any(b => b.min.x <= x && x <= b.max.x && b.max.y <= p.y + 0.05f && b.max.y >= p.y - 1.5f);
		// wall holds for a roof that starts less than 0.6 ahead, rises more than 0.05 above the
		// skater's y and reaches below y + 0.8.
		bool wall = roofs.Any(b => b.min.x > p.x && b.min.x < p.x + 0.6f && b.max.y > p.y + 0.05f && b.min.y < p.y + 0.8f);
		// No vertical movement resets the count, so the first-jump rules apply again.
		if (player.Movement.y == 0f)
			jumps = 0;
		for (int i = 0; i < spawned.size; i++)
		{
			float ahead = spawned[i].transform.position.x - p.x;
			// A first jump is tapped in a window before each obstacle: swat 1 to 1.3 ahead, spy
			// cam 0.7 to 1, cone 0.5 to 0.8. A second jump comes at a swat 0 to 1.2 ahead once the
			// rise is below 1. The return counts the jump and is always true, as jumps never goes
			// negative.
			if (jumps == 0 && (spawned[i] is Swat && ahead > 1f && ahead < 1.3f || spawned[i] is SpyCam && ahead > 0.7f && ahead < 1f || spawned[i] is TrafficCone && ahead > 0.5f && ahead < 0.8f)
				|| jumps == 1 && spawned[i] is Swat && ahead > 0f && ahead < 1.2f && player.Movement.y < 1f)
				return ++jumps > 0;
		}
		// Otherwise the first jump is tapped when no ground lies 0.2 ahead or a wall stands there,
		// and the second when falling with no ground 0.25 ahead.
		bool tap = jumps == 0 && (!ground(p.x + 0.2f) || wall) || jumps == 1 && player.Movement.y < 0f && !ground(p.x + 0.25f);
		jumps += tap ? 1 : 0;
		return tap;
	}

	// A run from the menu past its boosts, with no helicopter firing at the skater.
	static Game StartRun()
	{
		Game game = RunTests.StartRun();
		game.Helicopter.enabled = false;
		return game;
	}

	// Taps as a player would until the condition holds, the skater alive all along.
	static void Skate(Game game, Func<bool> until, string where = null)
	{
		int jumps = 0;
		// The tap is decided before each frame runs; where names the case in any failure message.
		for (int i = 0; i < 1500 && !until(); i++)
		{
			Input.SetMouseButton(Tap(game, ref jumps));
			Frames(1);
			Assert.False(game.Player.IsDead, where);
		}
		// The button is released so whatever follows starts without a held tap.
		Input.SetMouseButton(false);
		Assert.True(until(), where);
	}

	[Fact]
	public void ASkaterTappingAtTheGapsPassesEveryModuleOfThePlayingLevelAndTheGlassBreaksAndTheWaterDrowns()
	{
		Game game = StartRun();
		game.Session.SuperSkate.SetWord(null);
		Level playing = game.settings.PlayingLevel;
		// Every module of the playing level and of its additional level is tried in turn.
		foreach (ModulePoolItem item in playing.pools.Concat(playing.additionalLevel.pools).SelectMany(pool => pool.modules))
		{
			// Two of the module in a row, from the next one laid.
			game.LevelSpawner.PushLevel(Level(Pool(1, item.module)), 0);
			Module module = Resources.Load<ModuleDatabase>("ModuleDatabase").GetModuleFromID(item.module);
			// end is two module lengths past where the next module will be laid; a module with
			// anchors 0 and 30, laid at 100, gives 160.
			float end = game.LevelSpawner.GameElementSpawner.SpawnedPosition.x + 2 * (module.endAnchor.x - module.startAnchor.x);
			Skate(game, () => game.Player.transform.position.x >= end, item.module);
			BetterList<GameElementTraits> spawned = game.LevelSpawner.GameElementSpawner.SpawnedElements;
			// No window glass more than 2 before end may still have its pivot active, so each pane
			// passed was broken.
			Assert.DoesNotContain(Enumerable.Range(0, spawned.size).Select(i => spawned[i]).OfType<WindowGlass>(), glass => glass.transform.position.x < end - 2 && glass.glassPivot.activeSelf);
			// Popping the pushed level returns to the playing level before the next module is
			// tried.
			game.LevelSpawner.PopLevel();
		}

		// The last module is the pier: without a tap the skater drowns in its water.
		Until(() => game.Player.IsDead);
		Assert.True(game.Player.IsDrowning);
	}

	[Fact]
	public void WhileTheCloudRunsTheCloudBridgeCarriesTheSkaterOverItsGapWithoutATap()
	{
		Game game = StartRun();
		// start is where the bridge will be laid; the skater taps up to it, then the cloud powerup
		// must carry it 13 further with no tap.
		game.LevelSpawner.PushLevel(Level(Pool(1, "CloudBridge")), 0);
		float start = game.LevelSpawner.GameElementSpawner.SpawnedPosition.x;
		Skate(game, () => game.Player.transform.position.x > start);
		game.UsePowerup("cloud", game.Player);
		Until(() => game.Player.transform.position.x > start + 13 || game.Player.IsDead);
		Assert.False(game.Player.IsDead);
	}

	[Fact]
	public void ARunMeetsALetterAndAPowerupEarlyAndItsWholeWordFliesItToTheLandingWhereItGoesOn()
	{
		Game game = StartRun();
		GameSessionSuperSkate word = game.Session.SuperSkate;
		// The first stretch must meet a letter and a powerup early, within a displayed distance of
		// 1 to 100, with one active letter in the in-game view per letter collected.
		Skate(game, () => word.LetterIndex > 0 && game.Player.ActivePowerups.Count > 0);
		Assert.InRange(game.Session.SkateDistanceDisplayValue, 1, 100);
		Assert.Equal(word.LetterIndex, game.GameMenu.GetView<InGameView>().GetComponentsInChildren<InGameSuperSkateLetter>().Count(letter => letter.IsActive));

		// After the SuperSkateView opens, the mode must run out within the wait of 2000 with the
		// skater on the Landing module, from which it skates 60 further alive.
		Skate(game, () => game.GameMenu.OverlayViews.ActiveView is SuperSkateView);
		Until(() => !game.Player.SuperSkateModeActive, 2000);
		Assert.Equal("Landing", game.LevelSpawner.GameElementSpawner.CurrentModule.ID);
		float landed = game.Player.transform.position.x;
		Skate(game, () => game.Player.transform.position.x > landed + 60);
	}
}
