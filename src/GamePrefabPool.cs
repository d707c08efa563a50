using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps instances of one prefab for reuse. Instances are children of the pool, are active while
/// in use and get the messages OnSpawned and OnDespawned.
/// </summary>
public class GamePrefabPool : MonoBehaviour
{
	public GameObject prefab;

	private Stack<GameObject> free = new Stack<GameObject>();

	public string Name
	{
		get { return this.prefab.name; }
	}

	// The count instances made ahead stay visible until Hide.
	public static GamePrefabPool Create(GameObject prefab, Transform parent, int count)
	{
		GamePrefabPool pool = new GameObject(prefab.name).AddComponent<GamePrefabPool>();
		pool.transform.parent = parent;
		pool.prefab = prefab;
		for (int i = 0; i < count; i++)
		{
			pool.free.Push(pool.NewInstance());
		}
		return pool;
	}

	public T Get<T>() where T : Component
	{
		GameObject instance = this.free.Count > 0 ? this.free.Pop() : NewInstance();
		instance.SetActive(true);
		instance.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return instance.GetComponent<T>();
	}

	public void Release(GameObject instance)
	{
		instance.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.SetActive(false);
		this.free.Push(instance);
	}

	// Hides the instances not in use.
	public void Hide()
	{
		foreach (GameObject instance in this.free)
		{
			instance.SetActive(false);
		}
	}

	private GameObject NewInstance()
	{
		GameObject instance = (GameObject)Instantiate(this.prefab);
		instance.transform.parent = this.transform;
		return instance;
	}
}
