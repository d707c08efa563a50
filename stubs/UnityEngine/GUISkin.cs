// Part of the Unity engine stand-in.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUISkin : ScriptableObject
	{
	}
}
