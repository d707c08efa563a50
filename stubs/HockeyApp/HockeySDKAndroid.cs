// HockeyApp stand-in: the crash reporting SDK's Android start; there is no reporting service to reach.
public static class HockeySDKAndroid
{
	public static bool IsInitialized { get; private set; }

	public static void Init()
	{
		IsInitialized = true;
	}
}
