using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AnalyticsBase
{
	public bool EnableBackgroundTasks { get; set; }

	protected abstract CloudClientBase CloudClient { get; }

	protected abstract DeltaDNA.EventBuilder GetBasicEventParams();

	public virtual void LogValidatedPurchase(InAppProduct p, int amount, string transactionID) { throw new NotImplementedException(); }

	public void LogUserRegistered(bool isNewUser, FacebookUser user) { throw new NotImplementedException(); }
}
