// Upsight stand-in: the Java side of the interstitial plugin. A placement preloads at once, and its content is dismissed as soon as it shows.
using System.Collections.Generic;
using UnityEngine;

public class UpsightPlugin
{
	private readonly HashSet<string> preloaded = new HashSet<string>();

	public void preloadPlacement(string placement)
	{
		this.preloaded.Add(placement);
	}

	public bool isDisplayable(string placement)
	{
		return this.preloaded.Contains(placement);
	}

	public void showPlacement(string placement)
	{
		this.preloaded.Remove(placement);
		Engine.Record("Upsight", "content shown at " + placement);
		AndroidJavaObject.UnitySendMessage("prime[31]", "didDismissContent", placement);
	}
}
