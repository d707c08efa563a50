// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// Nothing is drawn.
	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}
}
