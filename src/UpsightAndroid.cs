/*
 * Wraps the Upsight Java plugin in static calls for init, preloading, status checks and showing
 * placements; each call reaches the plugin only on Android.
 */
using Prime31;
using UnityEngine;


public class UpsightAndroid
{
    private static AndroidJavaObject _plugin;
    static UpsightAndroid()
    {
		if (Application.platform != RuntimePlatform.Android)
			return;
		
        // Off Android the plugin stays null, so every method checks the platform first.
        _plugin = AndroidPluginManager.GetPlugin("dk.tactile.upsight.UpsightPlugin");
    }

	public static void init(string appToken, string appSecret, bool debugLog)
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("init", appToken, appSecret, debugLog);
	}
	
	public static bool isPreloading(string placement)
	{
		// Off Android this reports false, so AdProviderUpsight sees no placement as preloading.
		return Application.platform == RuntimePlatform.Android ? _plugin.Call<bool>("isPreloading", placement) : false;
	}
	
	public static bool isDisplayable(string placement)
	{
		// Off Android this reports false, so IsAvailable never succeeds there and ShowInternal
		// stops before showing.
		return Application.platform == RuntimePlatform.Android ? _plugin.Call<bool>("isDisplayable", placement) : false;
	}
	
	public static void preloadPlacement(string placement)
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("preloadPlacement", placement);
	}
	
	public static void showPlacement(string placement)
	{
		if (Application.platform == RuntimePlatform.Android)
			_plugin.Call("showPlacement", placement);
	}
}
