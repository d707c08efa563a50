/*
 * Exposes static calls into the Supersonic Ads Java plugin for interstitial and video ads; each
 * call reaches the plugin only on Android and does nothing on other platforms.
 */
using Prime31;
using UnityEngine;


public static class SupersonicAdsAndroid
{
    private static AndroidJavaObject _plugin;
    /// <summary>
    /// The plugin is fetched once here; off Android it stays null, which is why every method checks
    /// the platform before calling it.
    /// </summary>
    static SupersonicAdsAndroid()
    {
		if (Application.platform != RuntimePlatform.Android)
			return;
		
        _plugin = AndroidPluginManager.GetPlugin("dk.tactile.supersonicads.SupersonicAdsPlugin");
    }

	public static void initInterstitial(string appKey, string userId)
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("initInterstitial", appKey, userId);
	}
	
	public static void loadInterstitial()
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("loadInterstitial");
	}
	
	public static void showInterstitial()
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("showInterstitial");
	}
	
	public static void initVideo(string appKey, string userId)
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("initVideo", appKey, userId);
	}
	
	public static void showVideo()
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("showVideo");
	}
}
