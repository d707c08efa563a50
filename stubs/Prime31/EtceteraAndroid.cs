// Prime31 Etcetera plugin stand-in: Android's web view and local notifications. A web view only records the URL it was given; notifications are kept as scheduled, by request code, and never fire.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
	public class ScheduledNotification
	{
		public DateTime UtcFireTime;
		public string Title;
		public string Subtitle;
		public string ExtraData;
	}

	public static readonly Dictionary<int, ScheduledNotification> Notifications = new Dictionary<int, ScheduledNotification>();

	public static string LastWebViewUrl { get; private set; }

	public static void showWebView(string url)
	{
		LastWebViewUrl = url;
		UnityEngine.Engine.Record("Etcetera", "web view " + url);
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		Notifications[requestCode] = new ScheduledNotification { UtcFireTime = DateTime.UtcNow.AddSeconds(secondsFromNow), Title = title, Subtitle = subtitle, ExtraData = extraData };
		UnityEngine.Engine.Record("Etcetera", "notification " + requestCode + " in " + secondsFromNow + " s: " + title + " / " + subtitle);
		return requestCode;
	}

	public static void cancelNotification(int requestCode)
	{
		if (Notifications.Remove(requestCode))
		{
			UnityEngine.Engine.Record("Etcetera", "notification " + requestCode + " cancelled");
		}
	}

	public static void cancelAllNotifications()
	{
		if (Notifications.Count > 0)
		{
			UnityEngine.Engine.Record("Etcetera", "all notifications cancelled");
		}
		Notifications.Clear();
	}
}
