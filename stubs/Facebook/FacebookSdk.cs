// Facebook SDK stand-in: login succeeds at once for the local player named by PlayerName (the local server's Graph API knows the token it gives), and the app request dialog answers with what was sent.
using System;
using System.Collections;
using System.Collections.Generic;

public static class FacebookSdk
{
	// The stand-in's setting: the local player who logs in; empty cancels the login.
	public static string PlayerName = "Player";

	// Every app request sent from a dialog, as the dialog answered it.
	public static readonly List<Hashtable> SentRequests = new List<Hashtable>();

	// Answers an access token, or null and the error.
	public static void Login(string appId, string[] permissions, Action<string, string> callback)
	{
		if (string.IsNullOrEmpty(PlayerName))
		{
			callback(null, "Login cancelled");
			return;
		}
		callback("local:" + Uri.EscapeDataString(PlayerName) + ":" + Guid.NewGuid().ToString("N"), null);
	}

	public static void AppRequest(string[] to, string filter, string actionType, string objectId, string title, string message, string data, Action<Hashtable, string> callback)
	{
		Hashtable request = new Hashtable
		{
			{ "request", (SentRequests.Count + 1).ToString() },
			{ "to", to != null ? new ArrayList(to) : new ArrayList() },
			{ "filter", filter },
			{ "action_type", actionType },
			{ "object_id", objectId },
			{ "title", title },
			{ "message", message },
			{ "data", data }
		};
		SentRequests.Add(request);
		UnityEngine.Engine.Record("Facebook", "app request " + title + ": " + message);
		callback(request, null);
	}
}
