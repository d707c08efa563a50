/*
 * Wraps InMobi interstitials: the SDK is initialised and an ad loaded at construction, and each
 * miss or dismissal loads the next.
 */
using System;
using System.Collections;

public class AdProviderInMobi : AdProviderInterstitials
{
	public AdProviderInMobi(string propertyKey)
	{
		InMobiAndroid.init(propertyKey);
		InMobiAndroid.loadInterstitial();
	}

	public override bool IsAvailable(string gameLocation)
	{
		if (InMobiAndroid.isInterstitialReady())
		{
			return true;
		}
		InMobiAndroid.loadInterstitial();
		return false;
	}

	protected override IEnumerator ShowAd(string gameLocation)
	{
		bool dismissed = false;
		Action handler = () => dismissed = true;
		// Subscribed before showing, so a dismissal raised during the show call is still seen.
		InMobiAndroid.interstitialDismissedEvent += handler;
		InMobiAndroid.showInterstitial();
		while (!dismissed)
		{
			yield return null;
		}
		InMobiAndroid.interstitialDismissedEvent -= handler;
		InMobiAndroid.loadInterstitial();
	}
}
