using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays one layer of the city: modules from a level, or from levels pushed over it, are placed
/// ahead of the camera and removed once they are left behind it.
/// </summary>
public class GameLevelSpawner
{
	// How far ahead of and behind the camera the layer is kept, before the layer's own offset.
	const float ViewDistance = 25.0f;
	// How far below the current module's lowest anchor the player counts as fallen.
	const float FallDepth = 3.0f;

	private ModuleDatabase modules;
	private Vector3 position;
	private float offset;
	private ModuleGameElementSpawner spawner;
	private LevelModuleSpawner levelSpawner = new LevelModuleSpawner();
	private List<LevelModuleSpawner> pushedLevels = new List<LevelModuleSpawner>();

	public GameLevelSpawner(Game game, GameElementDatabase elements, Level level, ModuleDatabase modules, Vector3 position, float minY, float maxY, float offset)
	{
		this.modules = modules;
		this.position = position;
		this.offset = offset;
		this.spawner = new ModuleGameElementSpawner(game, position, minY, maxY);
		this.levelSpawner.SetLevel(level);
		this.levelSpawner.SetModuleDatabase(modules);
	}

	public ModuleGameElementSpawner GameElementSpawner
	{
		get { return this.spawner; }
	}

	public ModuleGameElementSpawner ModuleGameElementSpawner
	{
		get { return this.spawner; }
	}

	public float BottomAnchor
	{
		get
		{
			ModuleGameElementSpawner.ModuleInfo info = this.spawner.CurrentModuleInfo;
			return (info != null ? Mathf.Min(info.position.y, info.EndPosition.y) : this.position.y) - FallDepth;
		}
	}

	public bool HasCurrentStartAnchor
	{
		get { return this.spawner.CurrentModuleInfo != null; }
	}

	public Vector3 CurrentStartAnchor
	{
		get { return this.spawner.CurrentModuleInfo.position; }
	}

	/// <summary>
	/// Lays the level's modules over the current level's; after modulesBeforeSwitch of them the
	/// level below comes back, and with 0 the level stays until it is popped.
	/// </summary>
	public void PushLevel(Level level, int modulesBeforeSwitch)
	{
		LevelModuleSpawner pushed = new LevelModuleSpawner();
		pushed.SetLevel(level);
		pushed.SetModuleDatabase(this.modules);
		pushed.MaxModuleCount = modulesBeforeSwitch;
		this.pushedLevels.Add(pushed);
	}

	public void PopLevel()
	{
		this.pushedLevels.RemoveAt(this.pushedLevels.Count - 1);
	}

	// Drops the pushed levels and starts the level's series over; what is laid stays.
	public void Reset()
	{
		this.pushedLevels.Clear();
		this.levelSpawner.Reset();
	}

	public void Update(Camera camera, float currentPosition)
	{
		float x = camera.transform.position.x;
		float reach = ViewDistance + this.offset;
		while (this.spawner.SpawnedPosition.x < x + reach)
		{
			Module module = NextModule();
			if (module == null)
				break;
			this.spawner.Spawn(module);
		}
		this.spawner.Update(currentPosition, x - reach);
	}

	private Module NextModule()
	{
		LevelModuleSpawner top = this.pushedLevels.Count > 0 ? this.pushedLevels[this.pushedLevels.Count - 1] : this.levelSpawner;
		Module module = top.GetNextModule();
		if (top.MaxModuleCount > 0 && --top.MaxModuleCount == 0)
			PopLevel();
		return module;
	}
}
