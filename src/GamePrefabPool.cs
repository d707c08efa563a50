using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps instances of one prefab for reuse. Instances are children of the pool, are active while
/// in use and get the messages OnSpawned and OnDespawned.
/// </summary>
public class GamePrefabPool : MonoBehaviour
{
	public GameObject prefab;

	private List<GameObject> used = new List<GameObject>();
	private Stack<GameObject> free = new Stack<GameObject>();

	public string Name
	{
		get { return this.prefab.name; }
	}

	public static GamePrefabPool Create(GameObject prefab, Transform parent, int count)
	{
		GamePrefabPool pool = new GameObject(prefab.name).AddComponent<GamePrefabPool>();
		pool.transform.parent = parent;
		pool.prefab = prefab;
		for (int i = 0; i < count; i++)
		{
			pool.Release(pool.Get<Transform>().gameObject);
		}
		return pool;
	}

	public T Get<T>() where T : Component
	{
		GameObject instance;
		if (this.free.Count > 0)
		{
			instance = this.free.Pop();
		}
		else
		{
			instance = (GameObject)Instantiate(this.prefab);
			instance.transform.parent = this.transform;
		}
		this.used.Add(instance);
		instance.SetActive(true);
		instance.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return instance.GetComponent<T>();
	}

	public void Release(GameObject instance)
	{
		if (!this.used.Remove(instance))
			return;
		instance.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.SetActive(false);
		this.free.Push(instance);
	}

	public void ReleaseAll()
	{
		while (this.used.Count > 0)
		{
			Release(this.used[0]);
		}
	}
}
