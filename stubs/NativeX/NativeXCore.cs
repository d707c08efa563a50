// NativeX stand-in: the video network's SDK. Once a session starts, a placement's video is fetched at once and plays to its end; currency the network credited (Credit, for tests) is handed over on redeeming.
using System;
using System.Collections.Generic;

public static class NativeXCore
{
	private static readonly HashSet<string> fetched = new HashSet<string>();
	private static readonly List<NativeXBalance> credited = new List<NativeXBalance>();
	private static bool started;

	public static event Action<string> onAdDismissed;

	public static void createSession(int appId, string packageName, string appName)
	{
		started = true;
	}

	public static void fetchAd(string placement)
	{
		if (started)
		{
			fetched.Add(placement);
		}
	}

	public static bool isAdFetched(string placement)
	{
		return fetched.Contains(placement);
	}

	public static void showAd(string placement)
	{
		fetched.Remove(placement);
		UnityEngine.Engine.Record("NativeX", "video played in " + placement);
		if (onAdDismissed != null)
		{
			onAdDismissed(placement);
		}
	}

	public static void redeemCurrency(Action<NativeXCurrencyData> onResult)
	{
		if (credited.Count > 0)
		{
			NativeXCurrencyData data = new NativeXCurrencyData();
			data.balances.AddRange(credited);
			credited.Clear();
			onResult(data);
		}
	}

	// For tests: the network credits the player, as it does for watched offers.
	public static void Credit(string displayName, int amount)
	{
		credited.Add(new NativeXBalance { DisplayName = displayName, Amount = amount });
	}
}
