/*
 * Plays Flurry videos from one ad space for every location. Ads are fetched at construction and
 * after each miss or show, and a show counts as complete only if the video-completed event fired
 * before the ad closed.
 */
using System;
using System.Collections;

public class AdProviderFlurry : AdProviderVideos
{
	private string adSpace;

	/// <summary>
	/// Every location plays the one ad space's videos.
	/// </summary>
	public AdProviderFlurry(string appKey, string adSpace)
	{
		this.adSpace = adSpace;
		FlurryAndroid.onStartSession(appKey);
		FlurryAndroid.fetchAdsForSpace(adSpace);
	}

	public override bool IsAvailable(string gameLocation)
	{
		if (FlurryAndroid.isAdAvailable(this.adSpace))
		{
			return true;
		}
		FlurryAndroid.fetchAdsForSpace(this.adSpace);
		return false;
	}

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		bool completed = false;
		bool closed = false;
		Action<string> onCompleted = (string space) => completed = true;
		Action<string> onClosed = (string space) => closed = true;
		FlurryAndroid.videoCompletedEvent += onCompleted;
		FlurryAndroid.adClosedEvent += onClosed;
		FlurryAndroid.displayAd(this.adSpace);
		// Only the close event ends the wait, so a video closed before its completion event
		// reports false.
		while (!closed)
		{
			yield return null;
		}
		FlurryAndroid.videoCompletedEvent -= onCompleted;
		FlurryAndroid.adClosedEvent -= onClosed;
		FlurryAndroid.fetchAdsForSpace(this.adSpace);
		didComplete(completed);
	}
}
