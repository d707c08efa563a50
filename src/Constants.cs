/// <summary>
/// Keys and ids of the outside services. The values are placeholders: no real key or id ships here.
/// </summary>
public static class Constants
{
	/// <summary>
	/// Each value is a compile-time const, so the compiler copies it into every place that reads
	/// it; code in other assemblies keeps the old value until it is rebuilt.
	/// </summary>
	public const string ADMOB_INTERSTITIAL_ID = "placeholder-admob-interstitial-id";
	public const string AD_COLONY_APP_ID = "placeholder-ad-colony-app-id";
	/// <summary>
	/// The ad ids share a prefix for each network, and each zone id names one use: boost, coins or
	/// continue.
	/// </summary>
	public const string AD_COLONY_BOOST_ZONE_ID = "placeholder-ad-colony-boost-zone-id";
	public const string AD_COLONY_COINS_ZONE_ID = "placeholder-ad-colony-coins-zone-id";
	public const string AD_COLONY_CONTINUE_ZONE_ID = "placeholder-ad-colony-continue-zone-id";
	public const string ANDROID_PUBLIC_KEY = "placeholder-android-public-key";
	public const string APPLOVIN_KEY = "placeholder-applovin-key";
	/// <summary>
	/// Reverse-domain form, the shape a bundle identifier takes on the mobile platforms.
	/// </summary>
	public const string BUNDLE_IDENTIFIER = "com.example.skaterunner";
	public const string CHARTBOOST_APP_ID = "placeholder-chartboost-app-id";
	public const string CHARTBOOST_APP_SIGNATURE = "placeholder-chartboost-app-signature";
	public const string CHARTBOOST_SCENE_TRANSITIONS = "placeholder-chartboost-scene-transitions";
	public const string CHARTBOOST_START_SESSION = "placeholder-chartboost-start-session";
	/// <summary>
	/// Host name alone, with no scheme or path.
	/// </summary>
	public const string CLOUD_HOST = "cloud.example.com";
	public const string CLOUD_SHARED_SECRET = "placeholder-cloud-shared-secret";
	public const string FACEBOOK_APP_ID = "placeholder-facebook-app-id";
	public const string FACEBOOK_APP_NAMESPACE = "placeholder-facebook-app-namespace";
	/// <summary>
	/// FacebookClient adds a slash and its Graph version argument to this base, then each request
	/// path, so the base must not end in a slash.
	/// </summary>
	public const string FACEBOOK_GRAPH_URL = "https://graph.facebook.com";
	public const string FACEBOOK_INVITE_OBJECT_ID = "placeholder-facebook-invite-object-id";
	/// <summary>
	/// Has the v-prefixed form that sits in a Graph path as its own segment.
	/// </summary>
	public const string FACEBOOK_OPENGRAPH_VERSION = "v2.0";
	public const string FACEBOOK_REDIRECT_URL = "https://example.com/";
	public const string FACEBOOK_URL_SUFFIX = "";
	public const string FLURRY_AD_SPACE = "placeholder-flurry-ad-space";
	public const string FLURRY_APP_KEY = "placeholder-flurry-app-key";
	public const string GAMETHRIVE_APP_ID = "placeholder-gamethrive-app-id";
	/// <summary>
	/// Scheme name alone, with no colon or slashes.
	/// </summary>
	public const string GAME_URL_SCHEME = "skaterunner";
	public const string INMOBI_PROPERTY_KEY = "placeholder-inmobi-property-key";
	public const string ITUNES_ID = "placeholder-itunes-id";
	public const string KIIP_APP_KEY = "placeholder-kiip-app-key";
	public const string KIIP_APP_SECRET = "placeholder-kiip-app-secret";
	public const string NATIVEX_APP_NAME = "placeholder-nativex-app-name";
	/// <summary>
	/// Placement names follow the NATIVEX_..._PLACEMENT pattern, one for each place named in the
	/// constant.
	/// </summary>
	public const string NATIVEX_BEST_DISTANCE_PLACEMENT = "placeholder-nativex-best-distance-placement";
	public const string NATIVEX_BOARD_TAB_PLACEMENT = "placeholder-nativex-board-tab-placement";
	public const string NATIVEX_BOOSTS_ALTERNATIVE_PLACEMENT = "placeholder-nativex-boosts-alternative-placement";
	public const string NATIVEX_BOOSTS_PLACEMENT = "placeholder-nativex-boosts-placement";
	public const string NATIVEX_COINS_PLACEMENT = "placeholder-nativex-coins-placement";
	public const string NATIVEX_CONTINUE_PLACEMENT = "placeholder-nativex-continue-placement";
	public const string NATIVEX_PACKAGE_NAME = "placeholder-nativex-package-name";
	public const string NATIVEX_STORE_CLOSED_PLACEMENT = "placeholder-nativex-store-closed-placement";
	/// <summary>
	/// Address, subject and body of the feedback mail, kept together by the REVIEW_FEEDBACK_
	/// prefix.
	/// </summary>
	public const string REVIEW_FEEDBACK_EMAIL = "feedback@example.com";
	public const string REVIEW_FEEDBACK_EMAIL_BODY = "";
	public const string REVIEW_FEEDBACK_EMAIL_SUBJECT = "Feedback";
	public const string UPSIGHT_APP_SECRET = "placeholder-upsight-app-secret";
	public const string UPSIGHT_APP_TOKEN = "placeholder-upsight-app-token";
	public const string UPSIGHT_SCENE_TRANSITIONS = "placeholder-upsight-scene-transitions";
	public const string UPSIGHT_START_SESSION = "placeholder-upsight-start-session";
	public const string SUPERSONIC_APP_KEY = "placeholder-supersonic-app-key";
	/// <summary>
	/// The only int here; every other constant, the other NATIVEX_ values included, is a string.
	/// </summary>
	public const int NATIVEX_APP_ID = 1;
}
