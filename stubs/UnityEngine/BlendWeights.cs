// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public enum BlendWeights
	{
		OneBone = 1,
		TwoBones = 2
	}
}
