// Part of the Unity engine stand-in: the device, which is this machine unless a setting says otherwise.
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Unity stand-in device";

		public static string operatingSystem { get; set; } = "Android OS 4.4.2 / API-19";

		public static string deviceUniqueIdentifier { get; set; } = Guid.NewGuid().ToString("N");

		public static int processorCount { get; set; } = Environment.ProcessorCount;

		// In megabytes.
		public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
	}
}
