// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;

		public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;
	}
}
