/*
 * Supplies level modules one at a time from a manually stepped fiber. Each GetNextModule call
 * advances the fiber by one pick and returns the module it chose. The logic goes through all of
 * the level's pools once, then loops over the last nine pools for as long as the game runs. If the
 * level has an additional level, a nested spawner is created for it, and every few modules it
 * supplies the module instead. SetLevel must come before SetModuleDatabase so that the database
 * reaches the nested spawner.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class LevelModuleSpawner
{
	Level level;
	ModuleDatabase moduleDatabase;
	/// <summary>
	/// Advanced only by Step in GetNextModule, so each module pick happens on demand.
	/// </summary>
	Fiber fiberLogic;
	int seed;

	Module currentModule;

	System.Random rnd;

	public int MaxModuleCount { get; set; }
	public int ModuleCounter { get; set; }

	LevelModuleSpawner addtionalLevelSpawner;
	/// <summary>
	/// Zero means no interval has been drawn yet. GetNextModule draws a new one after each hand-off
	/// to the nested spawner.
	/// </summary>
	int nextAdditionalLevelSpawnEvery;

	public LevelModuleSpawner()
	{
		fiberLogic = new Fiber(FiberBucket.Manual);
		// Reset starts the Logic iterator here before SetLevel has run. This works only because
		// the iterator reads level lazily, on the first Step.
		Reset();
	}

	public Level Level {
		get { return level; }
	}

	public void SetLevel(Level level)
	{
		this.level = level;
		if (this.level.additionalLevel != null) {
			addtionalLevelSpawner = new LevelModuleSpawner();
			addtionalLevelSpawner.SetLevel(this.level.additionalLevel);
		}
	}

	/// <summary>
	/// Forwards the database only if the nested spawner already exists, so SetLevel must be called
	/// first.
	/// </summary>
	public void SetModuleDatabase (ModuleDatabase moduleDatabase)
	{
		this.moduleDatabase = moduleDatabase;

		if (addtionalLevelSpawner != null) {
			addtionalLevelSpawner.SetModuleDatabase(this.moduleDatabase);
		}
	}

	public void SetSeed(int seed)
	{
		this.seed = seed;
	}

	// Restarts the spawn logic of modules
	public void Reset()
	{
		MaxModuleCount = 0;
		ModuleCounter = 0;

		if (addtionalLevelSpawner != null) {
			addtionalLevelSpawner.Reset();
		}

		// rnd is created only once, on the first Reset, with a seed drawn from Unity's Random.
		// Later resets reuse the same generator.
		if (rnd == null) {
			SetSeed(Random.Range(0, 1000000));
			rnd = new System.Random(seed);
		}
		fiberLogic.Start(Logic());
	}

	public Module GetNextModule()
	{
		if (addtionalLevelSpawner != null) {
			ModuleCounter++;
			if (nextAdditionalLevelSpawnEvery == 0) {
				// System.Random.Next excludes the upper bound. For example, min 3 and max 6 give a
				// hand-off after 3, 4 or 5 modules.
				nextAdditionalLevelSpawnEvery = rnd.Next(level.additionalModuleEveryMin, level.additionalModuleEveryMax);
			}
			if (ModuleCounter >= nextAdditionalLevelSpawnEvery) {
				nextAdditionalLevelSpawnEvery = 0;
				ModuleCounter = 0;
				return addtionalLevelSpawner.GetNextModule();
			}
		}

		fiberLogic.Step();
		return currentModule;
	}

	IEnumerator Logic()
	{
		// Spawn the pools at the start of the game
		for (int i = 0; i < level.pools.Count; i++) {
			yield return Pool(level.pools[i]);
		}

		while (true) {
			// Loops over the last nine pools. For example, 12 pools start at index 3 and cover
			// pools 3 to 11; with nine pools or fewer, the loop covers all of them.
			int startingPoolIndex = Mathf.Max(0, level.pools.Count - 1 - 8);
			for (int i = startingPoolIndex; i < level.pools.Count; i++) {
				yield return Pool(level.pools[i]);
			}

			// Pauses when no module was found, so a level whose lookups all fail does not spin
			// forever inside one Step.
			if (currentModule == null) {
				yield return null;
			}
		}
	}

	IEnumerator Pool(ModulePool pool)
	{
		// A pool count below 1 still yields one pick.
		int count = pool.Count;
		if (count < 1) {
			count = 1;
		}

		// Since the pools are random, make sure none of the items repeat by resting its last index

		pool.LastIndex = -1;

		for (int i = 0; i < count; i++) {
			yield return DoPool(pool);
		}
	}

	IEnumerator DoPool(ModulePool pool)
	{
		if (pool.modules == null || pool.modules.Count == 0) {
			yield break;
		}

		// Up to five draws try to avoid repeating the previous index. A pool with a single module
		// takes the first draw.
		int iterationsLeft = 5;
		int newIndex;
		do {
			newIndex = rnd.Next(pool.modules.Count);
			iterationsLeft--;
		} while (pool.modules.Count > 1 && newIndex == pool.LastIndex && iterationsLeft > 0);
		pool.LastIndex = newIndex;

		yield return PoolItem(pool.modules[ newIndex ]);
	}

	IEnumerator PoolItem (ModulePoolItem item)
	{
		// After a successful lookup, the yield ends this Step with currentModule set. A null
		// lookup breaks out without a pause, so the fiber moves on to the next pick.
		currentModule = moduleDatabase.GetModuleFromID(item.module);
		if (currentModule == null) {
			yield break;
		}

		yield return null;
	}
}
