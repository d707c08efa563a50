using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotificationManager
{
	public class Notification
	{
		public double WhenEpochSeconds;
		public string AlertBody;
		public string AlertAction;
		public int BadgeCount;
	}

	public static bool Enabled { get; set; }

	public static void Schedule(string id, Notification notification) { throw new NotImplementedException(); }
}
