using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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

	public bool IsVideoAvailable(string location, bool reportNotAvailable = false) { throw new NotImplementedException(); }
	public IEnumerator ShowVideo(string location, Action<int> rewardAmount = null) { throw new NotImplementedException(); }
	protected IEnumerator ShowInterstitial(string location, bool requireCached, Func<bool> shouldShowCallback, Action<bool> didShowCallback) { throw new NotImplementedException(); }
}
