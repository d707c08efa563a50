using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SystemInfoHelper
{
	public static string AID { get { throw new NotImplementedException(); } }
	public static string BundleVersion { get { throw new NotImplementedException(); } }
	public static string BundleShortVersion { get { throw new NotImplementedException(); } }
	public static string Manufacturer { get { throw new NotImplementedException(); } }
	public static bool IsLowMemoryDevice() { throw new NotImplementedException(); }
	public static bool IsLowPerformanceDevice() { throw new NotImplementedException(); }
}
