using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationDatabase : ScriptableObject
{
	[Serializable]
	public class AnimationEntry
	{
		public string name;
	}
}
