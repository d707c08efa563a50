using System;

/// <summary>
/// The Android activity's events. The host raises them: Resume when it is told the app came back
/// to the front, NewIntent when the app is opened again, by a link or a notification.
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
	}

	/// <summary>
	/// An intent that carries a URL (a link) also raises onOpenUrlEvent with it.
	/// </summary>
	public static void NewIntent(string url)
	{
		if (onNewIntentEvent != null)
		{
			onNewIntentEvent();
		}
		if (!string.IsNullOrEmpty(url) && onOpenUrlEvent != null)
		{
			onOpenUrlEvent(url);
		}
	}
}
