/// <summary>
/// A purchase's outcome, handed to the callback of InAppPurchaseManagerBase.Purchase.
/// </summary>
public enum InAppPurchaseStatus
{
	Succeeded,
	Cancelled,
	Failed,
}
