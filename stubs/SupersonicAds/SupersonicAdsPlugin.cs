// Supersonic Ads stand-in: the Java side of the ads plugin. An interstitial loads at once and closes as soon as it shows.
using UnityEngine;

public class SupersonicAdsPlugin
{
	public void loadInterstitial()
	{
		AndroidJavaObject.UnitySendMessage("prime[31]", "interstitialLoaded", "");
	}

	public void showInterstitial()
	{
		Engine.Record("Supersonic", "interstitial shown");
		AndroidJavaObject.UnitySendMessage("prime[31]", "interstitialAdClosed", "");
	}
}
