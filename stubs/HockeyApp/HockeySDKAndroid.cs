// HockeyApp stand-in: the crash reporting SDK's Android start; there is no reporting service to reach.
public static class HockeySDKAndroid
{
	public static void Init()
	{
	}
}
