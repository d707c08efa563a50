/*
 * Wraps AppLovin interstitials: the SDK is initialised and an ad preloaded at construction, and
 * each miss or finished show preloads another.
 */
using System;
using System.Collections;

public class AdProviderApplovinInter : AdProviderInterstitials
{
	public AdProviderApplovinInter(string key)
	{
		AppLovin.InitializeSdk(key);
		AppLovin.PreloadInterstitial();
	}

	public override bool IsAvailable(string gameLocation)
	{
		if (AppLovin.HasPreloadedInterstitial())
		{
			return true;
		}
		AppLovin.PreloadInterstitial();
		return false;
	}

	protected override IEnumerator ShowAd(string gameLocation)
	{
		bool hidden = false;
		// Only HIDDENINTER ends the wait; any other AppLovin event passes through the handler with
		// no effect.
		Action<string> handler = (string ev) => hidden |= ev == "HIDDENINTER";
		AppLovin.onAppLovinEventReceived += handler;
		AppLovin.ShowInterstitial();
		while (!hidden)
		{
			yield return null;
		}
		AppLovin.onAppLovinEventReceived -= handler;
		AppLovin.PreloadInterstitial();
	}
}
