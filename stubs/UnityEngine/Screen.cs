// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 1280;

		public static int height { get; } = 720;
	}
}
