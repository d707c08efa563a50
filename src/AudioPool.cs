using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The audio sources that one-shot sounds take turns on.
/// </summary>
public static class AudioPool
{
	private static readonly List<AudioSource> sources = new List<AudioSource>();
	private static int next;

	public static void InitializePool(int size)
	{
		sources.Clear();
		GameObject root = new GameObject("AudioPool");
		for (int i = 0; i < size; i++)
		{
			GameObject go = new GameObject("AudioSource");
			go.transform.parent = root.transform;
			sources.Add(go.AddComponent<AudioSource>());
		}
	}

	// The source played longest ago.
	public static AudioSource Get()
	{
		next = (next + 1) % sources.Count;
		return sources[next];
	}
}
