// Stands in for the Twitter plugin's native side: the tweet composer records the tweet and reports it sent to the plugin's manager object.
using System.Collections.Generic;
using UnityEngine;

public static class TwitterNative
{
	public static readonly List<string> Tweets = new List<string>();

	public static void showTweetComposer(string status)
	{
		Tweets.Add(status);
		Engine.Record("Twitter", "tweeted " + status);
		// 1 is the composer's "done" result; 0 would be cancelled.
		GameObject.Find("prime[31]").SendMessage("TweetComposerHidden", "1");
	}
}
