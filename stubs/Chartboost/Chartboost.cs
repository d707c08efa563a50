// Chartboost stand-in: the interstitial network's SDK. Once started, a location's interstitial caches at once and is dismissed as soon as it shows.
using System;
using System.Collections.Generic;

public static class Chartboost
{
	private static readonly HashSet<string> cached = new HashSet<string>();
	private static string appId;

	public static event Action<string> didDismissInterstitial;

	public static void init(string id, string signature)
	{
		appId = id;
	}

	public static void cacheInterstitial(string location)
	{
		if (appId != null)
		{
			cached.Add(location);
		}
	}

	public static bool hasInterstitial(string location)
	{
		return cached.Contains(location);
	}

	public static void showInterstitial(string location)
	{
		if (!cached.Remove(location))
		{
			return;
		}
		UnityEngine.Engine.Record("Chartboost", "interstitial shown at " + location);
		if (didDismissInterstitial != null)
		{
			didDismissInterstitial(location);
		}
	}
}
