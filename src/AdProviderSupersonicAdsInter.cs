/*
 * Tracks SupersonicAds interstitial state in two flags that the manager's static events set; it
 * loads at construction, on each miss and after each close.
 */
using System.Collections;

public class AdProviderSupersonicAdsInter : AdProviderInterstitials
{
	private bool loaded;
	private bool closed;

	/// <summary>
	/// The plugin answers through SupersonicAdsAndroidManager's events, so they are subscribed
	/// before the first load.
	/// </summary>
	public AdProviderSupersonicAdsInter(string appKey)
	{
		SupersonicAdsAndroidManager.interstitialLoadedEvent += () => this.loaded = true;
		SupersonicAdsAndroidManager.interstitialAdClosedEvent += () => this.closed = true;
		SupersonicAdsAndroid.initInterstitial(appKey, SystemInfoHelper.AID);
		SupersonicAdsAndroid.loadInterstitial();
	}

	public override bool IsAvailable(string gameLocation)
	{
		if (!this.loaded)
		{
			SupersonicAdsAndroid.loadInterstitial();
		}
		return this.loaded;
	}

	protected override IEnumerator ShowAd(string gameLocation)
	{
		// loaded is cleared so the shown ad is not offered again before a new load event, and
		// closed is cleared so an earlier close cannot end this wait at once.
		this.loaded = false;
		this.closed = false;
		SupersonicAdsAndroid.showInterstitial();
		while (!this.closed)
		{
			yield return null;
		}
		SupersonicAdsAndroid.loadInterstitial();
	}
}
