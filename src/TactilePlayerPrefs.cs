using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with bools and secured strings. A secured string is stored with a keyed hash of its
/// key and value beside it, so a value changed outside the game reads as missing.
/// </summary>
public static class TactilePlayerPrefs
{
	private const string HashSuffix = ".hash";
	private static readonly byte[] hashKey = Encoding.UTF8.GetBytes("TactilePlayerPrefs");

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(key + HashSuffix);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetSecuredString(string key, string defaultValue)
	{
		string value = PlayerPrefs.GetString(key, null);
		if (value == null || PlayerPrefs.GetString(key + HashSuffix, null) != Hash(key, value))
		{
			return defaultValue;
		}
		return value;
	}

	public static void SetSecuredString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + HashSuffix, Hash(key, value));
	}

	private static string Hash(string key, string value)
	{
		using (HMACSHA256 hmac = new HMACSHA256(hashKey))
		{
			return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(key + "\n" + value)));
		}
	}
}
