using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sells the configured products through the store's billing service and hands each paid or
/// restored product to PurchaseSuccessfulHandler.
/// </summary>
public abstract class InAppPurchaseManagerBase
{
	private List<InAppProduct> products;

	protected InAppPurchaseManagerBase(List<InAppProductTactileInfo> products, string publicKey)
	{
		StoreBilling.Init(publicKey);
		this.UpdateInAppProducts(products);
	}

	protected abstract CloudClientBase CloudClient { get; }
	protected abstract FacebookClient FacebookClient { get; }
	protected abstract AnalyticsBase Analytics { get; }

	protected abstract void PurchaseRefundedHandler(string productIdentifier, string transactionId);
	protected abstract void PurchaseValidated();

	/// <summary>
	/// Coins, bucks and packs are used up at once so they can be bought again; boards, skaters and
	/// ad removal stay owned and come back on a restore. The store's answer is taken as valid.
	/// </summary>
	protected virtual void PurchaseSuccessfulHandler(string productIdentifier, string transactionId, object platformSpecificData)
	{
		InAppProduct product = this.GetProductForIdentifier(productIdentifier);
		if (product == null)
		{
			return;
		}
		if (product.Type == "coins" || product.Type == "bucks" || product.Type == "collection")
		{
			StoreBilling.Consume(productIdentifier);
		}
		this.Analytics.LogValidatedPurchase(product, product.Amount, transactionId);
		this.PurchaseValidated();
	}

	public InAppProduct GetProductForIdentifier(string productIdentifier)
	{
		return this.products.Find(product => product.Identifier == productIdentifier);
	}

	/// <summary>
	/// The smallest pack of the type that covers the amount, else the largest one. Packs of 100,
	/// 500 and 2000 coins for 180 needed give the 500 pack.
	/// </summary>
	public InAppProduct GetInAppProductForNeededAmount(string type, int amount)
	{
		List<InAppProduct> packs = this.products.FindAll(product => product.Type == type);
		packs.Sort((a, b) => a.Amount.CompareTo(b.Amount));
		InAppProduct pack = packs.Find(product => product.Amount >= amount);
		return pack != null || packs.Count == 0 ? pack : packs[packs.Count - 1];
	}

	public void UpdateInAppProducts(List<InAppProductTactileInfo> products)
	{
		this.products = products.ConvertAll(info => new InAppProduct
		{
			Identifier = InAppProductTactileInfo.IdentifierPrefix + info.Identifier,
			TactileInfo = info
		});
	}

	public IEnumerator Purchase(InAppProduct product, Action<object, InAppPurchaseStatus> callback)
	{
		yield return null;
		string transactionId = StoreBilling.Purchase(product.Identifier);
		if (transactionId == null)
		{
			callback(null, InAppPurchaseStatus.Cancelled);
			yield break;
		}
		this.PurchaseSuccessfulHandler(product.Identifier, transactionId, null);
		callback(null, InAppPurchaseStatus.Succeeded);
	}

	public IEnumerator RestoreTransactions(Action<object> callback)
	{
		yield return null;
		foreach (KeyValuePair<string, string> owned in StoreBilling.Restore())
		{
			this.PurchaseSuccessfulHandler(owned.Key, owned.Value, null);
		}
		callback(null);
	}
}
