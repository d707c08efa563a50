// Part of the Unity engine stand-in: the device, a mid-range phone unless a setting says otherwise.
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get; } = "Unity stand-in device";

		public static string operatingSystem { get; } = "Android OS 4.4.2 / API-19";

		public static string deviceUniqueIdentifier { get; } = Guid.NewGuid().ToString("N");

		public static int processorCount { get; set; } = 4;

		// In megabytes.
		public static int systemMemorySize { get; } = 2048;
	}
}
