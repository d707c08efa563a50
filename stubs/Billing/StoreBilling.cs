// Stands in for the phone store's billing service: no purchase is paid (it ends cancelled) and so a restore finds nothing, unless a test's own call says the user paid.
using System.Collections.Generic;
using UnityEngine;

public static class StoreBilling
{
	// The store remembers the products a player paid for and did not consume; kept with the prefs, so a new player owns nothing.
	private const string OwnedKey = "StoreBillingOwned";
	private static bool payNext;

	public static void Init(string publicKey)
	{
	}

	// Only a test calls this: the user pays for the next purchase.
	public static void PayNextPurchase()
	{
		payNext = true;
	}

	// The transaction id when the user paid; null when the purchase was cancelled.
	public static string Purchase(string productId)
	{
		if (!payNext)
		{
			return null;
		}
		payNext = false;
		Dictionary<string, string> owned = Restore();
		string transactionId = "transaction-" + System.Guid.NewGuid().ToString("N");
		owned[productId] = transactionId;
		Save(owned);
		return transactionId;
	}

	public static void Consume(string productId)
	{
		Dictionary<string, string> owned = Restore();
		owned.Remove(productId);
		Save(owned);
	}

	// The owned products with their transaction ids.
	public static Dictionary<string, string> Restore()
	{
		Dictionary<string, string> owned = new Dictionary<string, string>();
		foreach (string line in PlayerPrefs.GetString(OwnedKey, "").Split('\n', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = line.Split(' ');
			owned[parts[0]] = parts[1];
		}
		return owned;
	}

	private static void Save(Dictionary<string, string> owned)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> item in owned)
		{
			lines.Add(item.Key + " " + item.Value);
		}
		PlayerPrefs.SetString(OwnedKey, string.Join("\n", lines));
	}
}
