// Part of the Unity engine stand-in.
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		DontSave = 52,
		HideAndDontSave = 61
	}
}
