using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class InAppPurchaseManagerBase
{
	protected InAppPurchaseManagerBase(List<InAppProductTactileInfo> products, string publicKey) { throw new NotImplementedException(); }

	protected abstract CloudClientBase CloudClient { get; }
	protected abstract FacebookClient FacebookClient { get; }
	protected abstract AnalyticsBase Analytics { get; }

	protected abstract void PurchaseRefundedHandler(string productIdentifier, string transactionId);
	protected abstract void PurchaseValidated();

	protected virtual void PurchaseSuccessfulHandler(string productIdentifier, string transactionId, object platformSpecificData) { throw new NotImplementedException(); }

	public InAppProduct GetProductForIdentifier(string productIdentifier) { throw new NotImplementedException(); }
	public InAppProduct GetInAppProductForNeededAmount(string type, int amount) { throw new NotImplementedException(); }
	public void UpdateInAppProducts(List<InAppProductTactileInfo> products) { throw new NotImplementedException(); }
	public IEnumerator Purchase(InAppProduct product, Action<object, InAppPurchaseStatus> callback) { throw new NotImplementedException(); }
	public IEnumerator RestoreTransactions(Action<object> callback) { throw new NotImplementedException(); }
}
