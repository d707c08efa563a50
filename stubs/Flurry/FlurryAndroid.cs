// Flurry stand-in: Prime31's Flurry plugin for Android. Once the session starts, an ad space's video is fetched at once and plays to its end.
using System;
using System.Collections.Generic;

public static class FlurryAndroid
{
	private static readonly HashSet<string> fetched = new HashSet<string>();
	private static bool started;

	public static event Action<string> videoCompletedEvent;
	public static event Action<string> adClosedEvent;

	public static void onStartSession(string apiKey)
	{
		started = true;
	}

	public static void fetchAdsForSpace(string adSpace)
	{
		if (started)
		{
			fetched.Add(adSpace);
		}
	}

	public static bool isAdAvailable(string adSpace)
	{
		return fetched.Contains(adSpace);
	}

	public static void displayAd(string adSpace)
	{
		fetched.Remove(adSpace);
		UnityEngine.Engine.Record("Flurry", "video played in " + adSpace);
		if (videoCompletedEvent != null)
		{
			videoCompletedEvent(adSpace);
		}
		if (adClosedEvent != null)
		{
			adClosedEvent(adSpace);
		}
	}
}
