// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill = 0
	}
}
