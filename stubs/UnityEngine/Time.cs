// Unity engine stand-in: game time, advanced by a fixed 1/60 s frame (times timeScale) so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameLength = 1f / 60f;

		public static float timeScale = 1f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			realtimeSinceStartup += FrameLength;
			deltaTime = FrameLength * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
