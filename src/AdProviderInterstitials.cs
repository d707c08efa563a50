using System;
using System.Collections;
using UnityEngine;

public abstract class AdProviderInterstitials
{
	/// <summary>
	/// Starts loading an ad for the location when none is ready.
	/// </summary>
	public abstract bool IsAvailable(string gameLocation);

	/// <summary>
	/// Shows the ready ad and ends when it is closed.
	/// </summary>
	protected virtual IEnumerator ShowAd(string gameLocation)
	{
		yield break;
	}

	/// <summary>
	/// Waits for an ad to be ready, at most five seconds and not at all with requireCached, then
	/// shows it if shouldShowCallback still agrees.
	/// </summary>
	public virtual IEnumerator Show(string gameLocation, bool requireCached, Func<bool> shouldShowCallback)
	{
		for (float waited = 0f; !this.IsAvailable(gameLocation); waited += Time.deltaTime)
		{
			if (requireCached || waited > 5f)
			{
				yield break;
			}
			yield return null;
		}
		if (shouldShowCallback())
		{
			yield return this.ShowAd(gameLocation);
		}
	}
}
