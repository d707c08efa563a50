using System;
using System.Collections;
using System.Collections.Generic;

public class AdProviderNativeX : AdProviderVideos
{
	private Dictionary<string, List<string>> placements;
	private HashSet<string> fetching = new HashSet<string>();

	/// <summary>
	/// Currency the network credited, handed over after each video.
	/// </summary>
	public event Action<NativeXCurrencyData> balanceTransferredEvent;

	/// <summary>
	/// While it answers true no video is fetched.
	/// </summary>
	public Func<bool> blockCaching;

	/// <summary>
	/// placements maps the game's locations to NativeX placements, tried in order.
	/// </summary>
	public AdProviderNativeX(int appId, string packageName, string appName, Dictionary<string, List<string>> placements)
	{
		this.placements = placements;
		NativeXCore.createSession(appId, packageName, appName);
	}

	public bool IsCaching()
	{
		this.fetching.RemoveWhere(NativeXCore.isAdFetched);
		return this.fetching.Count > 0;
	}

	/// <summary>
	/// Fetches the location's placements that have no video yet.
	/// </summary>
	public override bool IsAvailable(string gameLocation)
	{
		List<string> locationPlacements;
		if (!this.placements.TryGetValue(gameLocation, out locationPlacements))
		{
			return false;
		}
		foreach (string placement in locationPlacements)
		{
			if (!NativeXCore.isAdFetched(placement) && !this.blockCaching())
			{
				this.fetching.Add(placement);
				NativeXCore.fetchAd(placement);
			}
		}
		return locationPlacements.Exists(NativeXCore.isAdFetched);
	}

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		string placement = this.placements[gameLocation].Find(NativeXCore.isAdFetched);
		bool dismissed = false;
		Action<string> handler = (string dismissedPlacement) => dismissed |= dismissedPlacement == placement;
		NativeXCore.onAdDismissed += handler;
		NativeXCore.showAd(placement);
		while (!dismissed)
		{
			yield return null;
		}
		NativeXCore.onAdDismissed -= handler;
		NativeXCore.redeemCurrency((NativeXCurrencyData data) =>
		{
			if (this.balanceTransferredEvent != null)
			{
				this.balanceTransferredEvent(data);
			}
		});
		didComplete(true);
	}
}
