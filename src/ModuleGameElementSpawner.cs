using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places modules one after another, each module's start anchor on the previous one's end, and
/// keeps their elements in play until the modules are left behind.
/// </summary>
public class ModuleGameElementSpawner
{
	public class ModuleInfo
	{
		public Module module;
		// Where the module's start anchor lies.
		public Vector3 position;
		public List<GameElementTraits> elements = new List<GameElementTraits>();

		public Vector3 EndPosition
		{
			get { return this.position + this.module.endAnchor - this.module.startAnchor; }
		}
	}

	public bool DrawBoxes = true;
	// Widens the height range of the modules, as (down, up).
	public Vector2 MinMaxAdjust;

	private Game game;
	private Vector3 startPosition;
	private Vector3 spawnedPosition;
	private float minY;
	private float maxY;
	private bool visible = true;
	private int moduleIndex;
	private List<ModuleInfo> modules = new List<ModuleInfo>();
	private ModuleInfo currentModule;
	private BetterList<GameElementTraits> spawnedElements = new BetterList<GameElementTraits>();

	public ModuleGameElementSpawner(Game game, Vector3 position, float minY, float maxY)
	{
		this.game = game;
		this.startPosition = position;
		this.spawnedPosition = position;
		this.minY = minY;
		this.maxY = maxY;
	}

	// Where the next module's start anchor goes.
	public Vector3 SpawnedPosition
	{
		get { return this.spawnedPosition; }
	}

	public Module CurrentModule
	{
		get { return this.currentModule != null ? this.currentModule.module : null; }
	}

	public ModuleInfo CurrentModuleInfo
	{
		get { return this.currentModule; }
	}

	public BetterList<GameElementTraits> SpawnedElements
	{
		get { return this.spawnedElements; }
	}

	public bool Visible
	{
		get { return this.visible; }
		set
		{
			this.visible = value;
			for (int i = 0; i < this.spawnedElements.size; i++)
			{
				this.spawnedElements[i].gameObject.SetActive(value);
			}
		}
	}

	public void SetYSpawnPosition(float y)
	{
		this.spawnedPosition.y = y;
	}

	public void Spawn(Module module)
	{
		ModuleInfo info = new ModuleInfo { module = module, position = this.spawnedPosition };
		Vector3 origin = this.spawnedPosition - module.startAnchor;
		foreach (Module.Element element in module.elements)
		{
			if (element.pool == null)
				continue;

			GameElementTraits instance = element.pool.Get<GameElementTraits>();
			instance.transform.position = origin + element.position;
			instance.transform.localScale = element.scale;
			instance.Load(new SerializerHelper(element.data));
			instance.EnterGame(this.game, this.moduleIndex);
			if (!this.visible)
				instance.gameObject.SetActive(false);
			info.elements.Add(instance);
			this.spawnedElements.Add(instance);
		}
		this.modules.Add(info);
		this.moduleIndex++;

		// The height stays within the range around the start, so the rooftops do not drift away.
		Vector3 end = info.EndPosition;
		end.y = Mathf.Clamp(end.y, this.startPosition.y + this.minY - this.MinMaxAdjust.x, this.startPosition.y + this.maxY + this.MinMaxAdjust.y);
		this.spawnedPosition = end;
	}

	/// <summary>
	/// Makes the module under the position current, removes the modules that end before
	/// removeBefore and updates the elements still in play.
	/// </summary>
	public void Update(float position, float removeBefore)
	{
		this.currentModule = null;
		for (int i = this.modules.Count - 1; i >= 0; i--)
		{
			ModuleInfo info = this.modules[i];
			if (info.EndPosition.x < removeBefore)
				Remove(info);
			else if (info.position.x <= position && position < info.EndPosition.x)
				this.currentModule = info;
		}

		for (int i = 0; i < this.spawnedElements.size; i++)
		{
			this.spawnedElements[i].GameUpdated();
		}
	}

	public void Clear(Vector3 position)
	{
		while (this.modules.Count > 0)
		{
			Remove(this.modules[0]);
		}
		this.currentModule = null;
		this.spawnedPosition = position;
	}

	public void ClearWithDefaultLocation()
	{
		Clear(this.startPosition);
	}

	private void Remove(ModuleInfo info)
	{
		foreach (GameElementTraits element in info.elements)
		{
			element.GameExited(this.game);
			element.transform.parent.GetComponent<GamePrefabPool>().Release(element.gameObject);
		}
		this.modules.Remove(info);

		this.spawnedElements.Clear();
		foreach (ModuleInfo module in this.modules)
		{
			foreach (GameElementTraits element in module.elements)
			{
				this.spawnedElements.Add(element);
			}
		}
	}
}
