/*
 * Static bridge to an Android Java messaging plugin that reports the provider id and forwards push
 * registration, registration id lookup and notification clearing. The plugin is fetched only on
 * Android, and every method that uses it returns early on other platforms, where the registration
 * id comes back empty.
 */
using UnityEngine;

public class GCMAndroid {

    private static AndroidJavaObject _plugin;

    static GCMAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        _plugin = AndroidPluginManager.GetPlugin("dk.tactile.gcm.GCMPlugin");
    }
	
	public static string getMessagingProviderId() {
		return "GCM";
	}
	
	public static string getRegistrationId() {

        if (Application.platform != RuntimePlatform.Android)
        {
            return string.Empty;
        }

        return _plugin.Call<string>("getRegistrationId");
	}
	
	public static void registerForPush() 
    {

        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        _plugin.Call("registerForPush");
	}
	
	public static void clearNotifications() 
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
		_plugin.Call("clearNotifications");
	}
}
