// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "Unity stand-in device";

		public static string operatingSystem { get; set; } = "Android OS 4.4.2 / API-19";
	}
}
