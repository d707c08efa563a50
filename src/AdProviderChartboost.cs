using System;
using System.Collections;
using System.Collections.Generic;

public class AdProviderChartboost : AdProviderInterstitials
{
	private Dictionary<string, string> locations;
	private IAdProviderInputBlocker inputBlocker;

	/// <summary>
	/// locations maps the game's locations to Chartboost's; each is cached at once.
	/// </summary>
	public AdProviderChartboost(string appId, string appSignature, Dictionary<string, string> locations, IAdProviderInputBlocker inputBlocker)
	{
		this.locations = locations;
		this.inputBlocker = inputBlocker;
		Chartboost.init(appId, appSignature);
		foreach (string location in locations.Values)
		{
			Chartboost.cacheInterstitial(location);
		}
	}

	public override bool IsAvailable(string gameLocation)
	{
		if (Chartboost.hasInterstitial(this.locations[gameLocation]))
		{
			return true;
		}
		Chartboost.cacheInterstitial(this.locations[gameLocation]);
		return false;
	}

	/// <summary>
	/// The input blocker covers the game's screen from before the interstitial opens until it is
	/// dismissed, so no touch reaches the game meanwhile.
	/// </summary>
	protected override IEnumerator ShowAd(string gameLocation)
	{
		string location = this.locations[gameLocation];
		yield return this.inputBlocker.Show();
		bool dismissed = false;
		Action<string> handler = (string dismissedLocation) => dismissed |= dismissedLocation == location;
		Chartboost.didDismissInterstitial += handler;
		Chartboost.showInterstitial(location);
		while (!dismissed)
		{
			yield return null;
		}
		Chartboost.didDismissInterstitial -= handler;
		yield return this.inputBlocker.Hide();
		Chartboost.cacheInterstitial(location);
	}
}
