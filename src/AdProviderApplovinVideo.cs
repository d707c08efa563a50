/*
 * Plays AppLovin rewarded videos: one is loaded at construction and after each miss or show, and a
 * show reports complete only if the reward was approved before the video hid.
 */
using System;
using System.Collections;

public class AdProviderApplovinVideo : AdProviderVideos
{
	/// <summary>
	/// While it answers true no video is offered.
	/// </summary>
	public Func<bool> blockAvailability;

	public AdProviderApplovinVideo(string key)
	{
		AppLovin.InitializeSdk(key);
		AppLovin.LoadRewardedInterstitial();
	}

	/// <summary>
	/// True from the show call until the HIDDENREWARDED event arrives.
	/// </summary>
	public bool IsShowing { get; private set; }

	public override bool IsAvailable(string gameLocation)
	{
		// Called with no null check, so blockAvailability must be assigned before the first
		// availability query.
		if (this.blockAvailability())
		{
			return false;
		}
		if (AppLovin.IsIncentInterstitialReady())
		{
			return true;
		}
		AppLovin.LoadRewardedInterstitial();
		return false;
	}

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		bool approved = false;
		bool hidden = false;
		Action<string> handler = (string ev) =>
		{
			approved |= ev == "REWARDAPPROVEDINFO";
			hidden |= ev == "HIDDENREWARDED";
		};
		AppLovin.onAppLovinEventReceived += handler;
		this.IsShowing = true;
		AppLovin.ShowRewardedInterstitial();
		while (!hidden)
		{
			yield return null;
		}
		this.IsShowing = false;
		AppLovin.onAppLovinEventReceived -= handler;
		AppLovin.LoadRewardedInterstitial();
		didComplete(approved);
	}
}
