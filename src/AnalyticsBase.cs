using DeltaDNA;

/// <summary>
/// Records events through DeltaDNA, each starting from the game's basic event parameters.
/// </summary>
public abstract class AnalyticsBase
{
	private string registeredUserId;

	/// <summary>
	/// While off, DeltaDNA uploads nothing in the background; recorded events wait for an upload.
	/// </summary>
	public bool EnableBackgroundTasks
	{
		get { return SDK.Instance.BackgroundEventUpload; }
		set { SDK.Instance.BackgroundEventUpload = value; }
	}

	protected abstract CloudClientBase CloudClient { get; }

	protected abstract DeltaDNA.EventBuilder GetBasicEventParams();

	public virtual void LogValidatedPurchase(InAppProduct p, int amount, string transactionID)
	{
		EventBuilder args = this.GetBasicEventParams();
		args.AddParam("productID", p.Identifier);
		args.AddParam("productAmount", amount);
		args.AddParam("price", p.TactileInfo.Price);
		args.AddParam("transactionID", transactionID);
		SDK.Instance.RecordEvent("transaction", args);
		SDK.Instance.Upload();
	}

	/// <summary>
	/// Logged once per user in a session; every cloud sync reports the logged-in user.
	/// </summary>
	public void LogUserRegistered(bool isNewUser, FacebookUser user)
	{
		if (user == null || user.Id == this.registeredUserId)
		{
			return;
		}
		this.registeredUserId = user.Id;
		EventBuilder args = this.GetBasicEventParams();
		args.AddParam("facebookId", user.Id);
		args.AddParam("newUser", isNewUser);
		SDK.Instance.RecordEvent("userRegistered", args);
		SDK.Instance.Upload();
	}

	public void LogAdEvent(string eventName, string location, AdProvider provider)
	{
		EventBuilder args = this.GetBasicEventParams();
		args.AddParam("adLocation", location);
		args.AddParam("adProvider", provider.ToString());
		SDK.Instance.RecordEvent(eventName, args);
	}
}
