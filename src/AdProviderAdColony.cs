using System;
using System.Collections;
using System.Collections.Generic;

public class AdProviderAdColony : AdProviderVideos
{
	private Dictionary<string, string> zones;
	private Dictionary<string, bool> zonesRewarded;

	/// <summary>
	/// zones maps the game's locations to AdColony zones; zonesRewarded says which zones play
	/// rewarded (V4VC) videos.
	/// </summary>
	public AdProviderAdColony(string appId, Dictionary<string, string> zones, Dictionary<string, bool> zonesRewarded)
	{
		this.zones = zones;
		this.zonesRewarded = zonesRewarded;
		AdColony.Configure(SystemInfoHelper.BundleShortVersion, appId, new List<string>(zones.Values).ToArray());
	}

	public override bool IsAvailable(string gameLocation)
	{
		return this.zones.ContainsKey(gameLocation) && AdColony.IsVideoAvailable(this.zones[gameLocation]);
	}

	/// <summary>
	/// A rewarded zone completes when AdColony grants its reward, any other when the video was shown.
	/// </summary>
	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		string zone = this.zones[gameLocation];
		bool rewarded = this.zonesRewarded[zone];
		bool earned = false;
		bool? shown = null;
		AdColony.OnV4VCResult = (bool success) => earned = success;
		AdColony.OnVideoFinished = (bool adShown) => shown = adShown;
		if (rewarded)
		{
			AdColony.ShowV4VC(false, zone);
		}
		else
		{
			AdColony.ShowVideoAd(zone);
		}
		while (shown == null)
		{
			yield return null;
		}
		didComplete(rewarded ? earned : shown.Value);
	}
}
