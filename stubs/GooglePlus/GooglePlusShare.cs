// Stands in for the Google+ share dialog: records what was shared and reports it shared.
using System;
using System.Collections.Generic;

public static class GooglePlusShare
{
	public static readonly List<string> Posts = new List<string>();

	public static void Share(string text, Action<bool> done)
	{
		Posts.Add(text);
		UnityEngine.Engine.Record("Google+", "shared " + text);
		done(true);
	}
}
