public enum AdProvider
{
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
