using System;
using UnityEngine;

/// <summary>
/// Schedules the device's local notifications by id; a notification replaces the one scheduled
/// before under its id.
/// </summary>
public static class LocalNotificationManager
{
	public class Notification
	{
		public double WhenEpochSeconds;
		public string AlertBody;
		public string AlertAction;
		public int BadgeCount;
	}

	/// <summary>
	/// The player's setting, kept across starts. Turning it off cancels every scheduled
	/// notification, and while it is off nothing is scheduled.
	/// </summary>
	public static bool Enabled
	{
		get { return PlayerPrefs.GetInt("LocalNotificationsEnabled", 1) == 1; }
		set
		{
			PlayerPrefs.SetInt("LocalNotificationsEnabled", value ? 1 : 0);
			if (!value)
			{
				EtceteraAndroid.cancelAllNotifications();
			}
		}
	}

	/// <summary>
	/// A time already past schedules nothing.
	/// </summary>
	public static void Schedule(string id, Notification notification)
	{
		// The request code must be the same from start to start, so it is not string.GetHashCode.
		int requestCode = 0;
		foreach (char c in id)
		{
			requestCode = requestCode * 31 + c;
		}
		EtceteraAndroid.cancelNotification(requestCode);
		long secondsFromNow = (long)(notification.WhenEpochSeconds - DateTime.UtcNow.ToUtcEpoch());
		if (Enabled && secondsFromNow > 0)
		{
			EtceteraAndroid.scheduleNotification(secondsFromNow, notification.AlertAction, notification.AlertBody, notification.AlertBody, id, requestCode);
		}
	}
}
