using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of a character's animations by name, each with its length in seconds.
/// </summary>
public class AnimationDatabase : ScriptableObject
{
	[Serializable]
	public class AnimationEntry
	{
		public string name;
		public float length = 1f;
	}

	public List<AnimationEntry> animations;
}
