/*
 * Wraps AdMob's Android interstitial: an ad is requested at construction, again whenever a
 * readiness check finds none, and again after each dismissal, while showing waits for the
 * dismissing event.
 */
using System;
using System.Collections;

public class AdProviderAdMob : AdProviderInterstitials
{
	private string interstitialId;

	public AdProviderAdMob(string interstitialId)
	{
		this.interstitialId = interstitialId;
		AdMobAndroid.requestInterstital(interstitialId);
	}

	public override bool IsAvailable(string gameLocation)
	{
		if (AdMobAndroid.isInterstitalAdReady())
		{
			return true;
		}
		AdMobAndroid.requestInterstital(this.interstitialId);
		return false;
	}

	protected override IEnumerator ShowAd(string gameLocation)
	{
		bool dismissed = false;
		Action handler = () => dismissed = true;
		AdMobAndroid.interstitialDismissingScreenEvent += handler;
		AdMobAndroid.displayInterstital();
		while (!dismissed)
		{
			yield return null;
		}
		// Removed before the next request so this show's handler does not stay on the static
		// event.
		AdMobAndroid.interstitialDismissingScreenEvent -= handler;
		AdMobAndroid.requestInterstital(this.interstitialId);
	}
}
