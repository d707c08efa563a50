// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public static class Random
	{
		// A fixed seed, so that runs stepped by the host repeat exactly.
		private static System.Random generator = new System.Random(12345);

		internal static void Reset()
		{
			generator = new System.Random(12345);
		}

		// [0, 1], both ends included, as in Unity.
		public static float value
		{
			get { return generator.Next(0, 16777217) / 16777216f; }
		}

		// [min, max): max is excluded; with max below min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			if (min < max)
			{
				return (int)(min + generator.NextInt64((long)max - min));
			}
			return (int)(min - generator.NextInt64((long)min - max));
		}
	}
}
