using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationView : View, IGameView
{
	public enum MessageType
	{
		Mission,
		Achievement,
		Coins,
		Bucks,
		DailyEvent,
		Token,
	}

	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public bool Finished { get { throw new NotImplementedException(); } }
	public void ShowNotification(string title, string text, MessageType type = MessageType.Mission, float duration = 3.5f, string icon = null) { throw new NotImplementedException(); }
}
