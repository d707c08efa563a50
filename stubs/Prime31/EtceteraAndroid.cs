// Prime31 Etcetera plugin stand-in: Android's web view and dialogs; a web view only records the URL it was given.
public static class EtceteraAndroid
{
	public static string LastWebViewUrl { get; private set; }

	public static void showWebView(string url)
	{
		LastWebViewUrl = url;
	}
}
