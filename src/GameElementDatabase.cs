using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs of the game elements that modules are built from, one pool for each.
/// </summary>
public class GameElementDatabase : ScriptableObject
{
	public List<GameObject> prefabs;
	public Material atlasMaterial;
	public string dayAtlasTexture;
	public string nightAtlasTexture;

	private Dictionary<string, GamePrefabPool> pools = new Dictionary<string, GamePrefabPool>();

	public static GameElementDatabase GetDatabase()
	{
		return Resources.Load<GameElementDatabase>("Game/GameElementDatabase");
	}

	public void CreateObjects(Transform root, int count)
	{
		this.pools.Clear();
		foreach (GameObject prefab in this.prefabs)
		{
			this.pools.Add(prefab.name, GamePrefabPool.Create(prefab, root, count));
		}
	}

	// An element whose name has no pool keeps a null pool and is not spawned.
	public void FindPoolsForSerializedModules(ModuleDatabase modules)
	{
		foreach (Module module in modules.modules)
		{
			foreach (Module.Element element in module.elements)
			{
				this.pools.TryGetValue(element.name, out element.pool);
			}
		}
	}

	public void HideAll()
	{
		foreach (GamePrefabPool pool in this.pools.Values)
		{
			pool.Hide();
		}
	}

	public void LoadAtlasTexture(bool nightTime)
	{
		this.atlasMaterial.mainTexture = Resources.Load<Texture2D>(nightTime ? this.nightAtlasTexture : this.dayAtlasTexture);
	}
}
