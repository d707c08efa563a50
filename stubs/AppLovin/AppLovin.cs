// AppLovin stand-in: the ad network's SDK. Once started, ads preload at once; an interstitial is hidden as soon as it shows, and a rewarded video plays to its end.
using System;

public static class AppLovin
{
	private static bool started;
	private static bool interstitial;
	private static bool rewarded;

	// The SDK's ad events: "HIDDENINTER", "REWARDAPPROVEDINFO", "HIDDENREWARDED".
	public static event Action<string> onAppLovinEventReceived;

	private static void Send(string ev)
	{
		if (onAppLovinEventReceived != null)
		{
			onAppLovinEventReceived(ev);
		}
	}

	public static void InitializeSdk(string sdkKey)
	{
		started = true;
	}

	public static void PreloadInterstitial()
	{
		interstitial = started;
	}

	public static bool HasPreloadedInterstitial()
	{
		return interstitial;
	}

	public static void ShowInterstitial()
	{
		interstitial = false;
		UnityEngine.Engine.Record("AppLovin", "interstitial shown");
		Send("HIDDENINTER");
	}

	public static void LoadRewardedInterstitial()
	{
		rewarded = started;
	}

	public static bool IsIncentInterstitialReady()
	{
		return rewarded;
	}

	public static void ShowRewardedInterstitial()
	{
		rewarded = false;
		UnityEngine.Engine.Record("AppLovin", "rewarded video played");
		Send("REWARDAPPROVEDINFO");
		Send("HIDDENREWARDED");
	}
}
