// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public enum PrimitiveType
	{
		Quad = 5
	}
}
