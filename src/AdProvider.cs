/// <summary>
/// Names the ad networks; None means no provider was found or used.
/// </summary>
public enum AdProvider
{
	None,
	AdColony,
	AdMob,
	AmazonAds,
	Applifier,
	Applovin,
	ChartBoost,
	Flurry,
	InMobi,
	NativeX,
	SupersonicAds,
	Upsight,
	Vungle,
}
