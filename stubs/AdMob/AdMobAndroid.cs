// AdMob stand-in: Prime31's AdMob plugin for Android. A requested interstitial is received at once and dismissed as soon as it shows.
using System;

public static class AdMobAndroid
{
	private static bool ready;

	public static event Action interstitialDismissingScreenEvent;

	public static void requestInterstital(string interstitialUnitId)
	{
		ready = true;
	}

	public static bool isInterstitalAdReady()
	{
		return ready;
	}

	public static void displayInterstital()
	{
		ready = false;
		UnityEngine.Engine.Record("AdMob", "interstitial shown");
		if (interstitialDismissingScreenEvent != null)
		{
			interstitialDismissingScreenEvent();
		}
	}
}
