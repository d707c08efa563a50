using System;

/// <summary>
/// The Android activity's events. The host raises them when it is told the app resumed, was opened
/// by a link or got a new intent.
/// </summary>
public static class ActivityManager
{
	public static event Action onResumeEvent;
	public static event Action onNewIntentEvent;
	public static event Action<string> onOpenUrlEvent;

	public static void Resume()
	{
		if (onResumeEvent != null)
		{
			onResumeEvent();
		}
		if (onNewIntentEvent != null)
		{
			onNewIntentEvent();
		}
	}

	public static void OpenUrl(string url)
	{
		if (onOpenUrlEvent != null)
		{
			onOpenUrlEvent(url);
		}
	}
}
