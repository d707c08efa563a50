using System;
using System.Collections.Generic;

/// <summary>
/// The Android activity's events. The host raises them when it is told the app resumed, was opened
/// by a link or got a new intent.
/// </summary>
public static class ActivityManager
{
	public static event Action onResumeEvent;
	public static event Action onNewIntentEvent;
	public static event Action<string> onOpenUrlEvent;

	/// <summary>
	/// A script destroyed with the scene it belonged to (a new start in the same process) gets no
	/// more events.
	/// </summary>
	private static IEnumerable<T> Live<T>(T handlers) where T : Delegate
	{
		if (handlers == null)
		{
			yield break;
		}
		foreach (Delegate handler in handlers.GetInvocationList())
		{
			if (!(handler.Target is UnityEngine.Object) || (UnityEngine.Object)handler.Target != null)
			{
				yield return (T)handler;
			}
		}
	}

	public static void Resume()
	{
		foreach (Action handler in Live(onResumeEvent))
		{
			handler();
		}
		foreach (Action handler in Live(onNewIntentEvent))
		{
			handler();
		}
	}

	public static void OpenUrl(string url)
	{
		foreach (Action<string> handler in Live(onOpenUrlEvent))
		{
			handler(url);
		}
	}
}
