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
		return new ModulePool { Count = count, modules = ids.Select(id => new ModulePoolItem { module = id }).ToList() };
	}

	static Level Level(params ModulePool[] pools)
	{
		return new Level { pools = pools.ToList() };
	}

	// The game booted to its menu with the level laid as Game.Load lays the level it is told to play.
	static Game World(Level level, out Camera camera)
	{
		Game.PlayThisLevel = level;
		Game game = Boot();
		Game.PlayThisLevel = null;
		camera = new GameObject("Camera").AddComponent<Camera>();
		return game;
	}

	static void Lay(Game game, Camera camera, float x)
	{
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
		ModuleGameElementSpawner layer = game.LevelSpawner.GameElementSpawner;
		game.ResetModules();

		List<ModuleGameElementSpawner.ModuleInfo> laid = new List<ModuleGameElementSpawner.ModuleInfo>();
		for (float x = 0; x < 300; x += 0.5f)
		{
			Lay(game, camera, x);
			if (layer.CurrentModuleInfo != null && layer.CurrentModuleInfo != laid.LastOrDefault())
				laid.Add(layer.CurrentModuleInfo);
			Assert.Equal(layer.SpawnedPosition.y, game.MiddleGroundSpawner.GameElementSpawner.SpawnedPosition.y);
		}

		Assert.Equal("Boost", laid[0].module.ID);
		Assert.Equal(new Vector3(4, 0, 0), laid[0].position);
		for (int i = 1; i < laid.Count; i++)
		{
			Assert.Equal(i % 3 == 0, laid[i].module.ID == "Street");
			Assert.Equal(laid[i - 1].EndPosition.x, laid[i].position.x);
			Assert.Equal(Mathf.Max(laid[i - 1].EndPosition.y, -5), laid[i].position.y);
		}
		BetterList<GameElementTraits> spawned = layer.SpawnedElements;
		for (int i = 0; i < spawned.size; i++)
			Assert.True(spawned[i].transform.position.x > 300 - 25 - 16);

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
		List<GameEventType> events = new List<GameEventType>();
		game.Director.GameEventManager.OnEvent += (manager, gameEvent, amount, absolute) => events.Add(gameEvent);
		FieldInfo onCollision = typeof(GamePlayer).GetField("OnCollision", BindingFlags.NonPublic | BindingFlags.Instance);
		Lay(game, camera, 0);

		BetterList<GameElementTraits> spawned = game.LevelSpawner.GameElementSpawner.SpawnedElements;
		Swat swat = Enumerable.Range(0, spawned.size).Select(i => spawned[i]).OfType<Swat>().First();
		Assert.Equal(14f, swat.transform.position.x);
		Assert.Equal(6f, swat.DistanceToPlayer);
		Assert.Contains(swat, ((Delegate)onCollision.GetValue(game.Player)).GetInvocationList().Select(h => h.Target));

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
		game.Player.gameObject.AddComponent<CharacterController>().transform.position = coin.transform.position;
		Engine.Step();
		Assert.Equal(1, game.Session.Coins);
		coin.Pickup(false);
		Assert.Equal(1, game.Session.Coins);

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
}
