// InMobi stand-in: the ad network's Android plugin. Once started, an interstitial loads at once and is dismissed as soon as it shows.
using System;

public static class InMobiAndroid
{
	private static string propertyKey;
	private static bool ready;

	public static event Action interstitialDismissedEvent;

	public static void init(string key)
	{
		propertyKey = key;
	}

	public static void loadInterstitial()
	{
		ready = propertyKey != null;
	}

	public static bool isInterstitialReady()
	{
		return ready;
	}

	public static void showInterstitial()
	{
		ready = false;
		UnityEngine.Engine.Record("InMobi", "interstitial shown");
		if (interstitialDismissedEvent != null)
		{
			interstitialDismissedEvent();
		}
	}
}
