// Kiip stand-in: the reward network's SDK. Saved moments are recorded; with no reward network behind it, content events come only from RaiseContentEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Kiip : MonoBehaviour
{
	public class Content
	{
		public string momentId;
		public int quantity;
	}

	public static event Action<Kiip.Content> onContentEvent;

	// Every moment saved, oldest first.
	public static readonly List<string> SavedMoments = new List<string>();

	public static void init(string appKey, string appSecret)
	{
	}

	public static void saveMoment(string momentId)
	{
		SavedMoments.Add(momentId);
		Engine.Record("Kiip", "moment " + momentId);
	}

	// For tests: the reward network grants content for a moment.
	public static void RaiseContentEvent(string momentId, int quantity)
	{
		if (onContentEvent != null)
		{
			onContentEvent(new Kiip.Content { momentId = momentId, quantity = quantity });
		}
	}
}
