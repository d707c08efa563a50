using UnityEngine;

public static class SystemInfoHelper
{
	/// <summary>
	/// The player's advertising id: the device's id.
	/// </summary>
	public static string AID
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	/// <summary>
	/// The build number and the version players see.
	/// </summary>
	public const string BundleVersion = "1";
	public const string BundleShortVersion = "1.0";

	/// <summary>
	/// Unity names Android devices "manufacturer model".
	/// </summary>
	public static string Manufacturer
	{
		get { return SystemInfo.deviceModel.Split(' ')[0]; }
	}

	/// <summary>
	/// Less than a gigabyte of memory.
	/// </summary>
	public static bool IsLowMemoryDevice()
	{
		return SystemInfo.systemMemorySize < 1024;
	}

	/// <summary>
	/// A single core or a low-memory device: no video ads, glow or cloud layer.
	/// </summary>
	public static bool IsLowPerformanceDevice()
	{
		return SystemInfo.processorCount < 2 || IsLowMemoryDevice();
	}
}
