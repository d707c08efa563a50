/*
 * Names the AdMob banner sizes for Android; each fixed size is noted beside its member.
 */
using Prime31;


public enum AdMobAndroidAd
{
	phone320x50,                // 320 x 50
	tablet300x250,              // 300 x 250
	tablet468x60,               // 468 x 60
	tablet728x90,               // 728 x 90
	smartBanner                 // http://developer.android.com/reference/com/google/ads/AdSize.html#SMART_BANNER                                    
}
