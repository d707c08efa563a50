using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TactilePlayerPrefs
{
	public static bool HasKey(string key) { throw new NotImplementedException(); }
	public static void DeleteKey(string key) { throw new NotImplementedException(); }
	public static bool GetBool(string key, bool defaultValue) { throw new NotImplementedException(); }
	public static void SetBool(string key, bool value) { throw new NotImplementedException(); }
	public static int GetInt(string key, int defaultValue) { throw new NotImplementedException(); }
	public static void SetInt(string key, int value) { throw new NotImplementedException(); }
	public static string GetSecuredString(string key, string defaultValue) { throw new NotImplementedException(); }
	public static void SetSecuredString(string key, string value) { throw new NotImplementedException(); }
}
