// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}
}
