using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the ad provider for a game location by the location's priority list: the first listed
/// provider that is set up and has an ad wins. The game is paused while an ad is on screen.
/// </summary>
public abstract class AdProviderManagerBase
{
	protected Dictionary<AdProvider, AdProviderInterstitials> interstitialProviders = new Dictionary<AdProvider, AdProviderInterstitials>();
	protected Dictionary<AdProvider, AdProviderVideos> videoProviders = new Dictionary<AdProvider, AdProviderVideos>();

	protected abstract int GetRewardAmountForLocation(string location = null);
	protected abstract void PauseGame();
	protected abstract void ResumeGame();
	protected abstract Dictionary<string, List<AdProvider>> DefaultInterstitialLocationsPriority { get; }
	protected abstract Dictionary<string, List<AdProvider>> DefaultVideoLocationsPriority { get; }
	protected abstract AnalyticsBase Analytics { get; }
	protected abstract CloudClientBase CloudClient { get; }

	private AdProvider FindVideoProvider(string location)
	{
		List<AdProvider> priority;
		if (this.DefaultVideoLocationsPriority.TryGetValue(location, out priority))
		{
			foreach (AdProvider provider in priority)
			{
				if (this.videoProviders.ContainsKey(provider) && this.videoProviders[provider].IsAvailable(location))
				{
					return provider;
				}
			}
		}
		return AdProvider.None;
	}

	/// <summary>
	/// With reportNotAvailable, a location with no video is logged to analytics.
	/// </summary>
	public bool IsVideoAvailable(string location, bool reportNotAvailable = false)
	{
		if (this.FindVideoProvider(location) != AdProvider.None)
		{
			return true;
		}
		if (reportNotAvailable)
		{
			this.Analytics.LogAdEvent("videoNotAvailable", location, AdProvider.None);
		}
		return false;
	}

	/// <summary>
	/// rewardAmount is called once when the video ends: with the location's reward if it was
	/// watched to the end, else with 0.
	/// </summary>
	public IEnumerator ShowVideo(string location, Action<int> rewardAmount = null)
	{
		AdProvider provider = this.FindVideoProvider(location);
		bool completed = false;
		if (provider != AdProvider.None)
		{
			this.PauseGame();
			yield return this.videoProviders[provider].Show(location, (bool didComplete) => completed = didComplete);
			this.ResumeGame();
			this.Analytics.LogAdEvent(completed ? "videoCompleted" : "videoSkipped", location, provider);
		}
		if (rewardAmount != null)
		{
			rewardAmount(completed ? this.GetRewardAmountForLocation(location) : 0);
		}
	}

	/// <summary>
	/// Tries the location's providers in priority order until one shows an ad; with requireCached
	/// only those with an ad ready are tried. A provider asks shouldShowCallback right before it
	/// shows, and the game is paused from then until it closes.
	/// </summary>
	protected IEnumerator ShowInterstitial(string location, bool requireCached, Func<bool> shouldShowCallback, Action<bool> didShowCallback)
	{
		bool didShow = false;
		List<AdProvider> priority;
		if (this.DefaultInterstitialLocationsPriority.TryGetValue(location, out priority))
		{
			foreach (AdProvider provider in priority)
			{
				AdProviderInterstitials interstitials;
				if (!this.interstitialProviders.TryGetValue(provider, out interstitials) || (requireCached && !interstitials.IsAvailable(location)))
				{
					continue;
				}
				bool asked = false;
				yield return interstitials.Show(location, requireCached, () =>
				{
					asked = true;
					didShow = shouldShowCallback();
					if (didShow)
					{
						this.PauseGame();
					}
					return didShow;
				});
				// A provider that asked has had its turn, shown or refused.
				if (asked)
				{
					if (didShow)
					{
						this.ResumeGame();
						this.Analytics.LogAdEvent("interstitialShown", location, provider);
					}
					break;
				}
			}
		}
		didShowCallback(didShow);
	}
}
