// Stands in for Facebook's share dialog: records what was posted and reports it posted.
using System;
using System.Collections.Generic;

public static class FacebookShare
{
	public static readonly List<string> Posts = new List<string>();

	public static void Share(string text, Action<bool> done)
	{
		Posts.Add(text);
		done(true);
	}
}
