using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool for each prefab asked for, kept under this object; the listed prefabs get theirs at
/// Initialize.
/// </summary>
public class PrefabCache : MonoBehaviour
{
	public GameObject[] prefabs;

	private Dictionary<GameObject, GamePrefabPool> pools = new Dictionary<GameObject, GamePrefabPool>();

	public void Initialize()
	{
		foreach (GameObject prefab in this.prefabs)
		{
			GetPool(prefab);
		}
	}

	public GamePrefabPool GetPool(GameObject prefab)
	{
		GamePrefabPool pool;
		if (!this.pools.TryGetValue(prefab, out pool))
		{
			pool = GamePrefabPool.Create(prefab, this.transform, 0);
			this.pools.Add(prefab, pool);
		}
		return pool;
	}
}
