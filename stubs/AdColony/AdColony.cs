// AdColony stand-in: the video network's SDK. Every configured zone has a video, which plays to its end on the next frame; a rewarded (V4VC) video reports its reward as earned.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	private static readonly HashSet<string> zones = new HashSet<string>();

	public static Action<bool> OnVideoFinished;
	public static Action<bool> OnV4VCResult;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones.UnionWith(zoneIds);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return zones.Contains(zoneId);
	}

	public static void ShowVideoAd(string zoneId)
	{
		Engine.Record("AdColony", "video played in zone " + zoneId);
		Play(() => OnVideoFinished(true));
	}

	public static void ShowV4VC(bool popupResult, string zoneId)
	{
		Engine.Record("AdColony", "rewarded video played in zone " + zoneId);
		Play(() =>
		{
			OnV4VCResult(true);
			OnVideoFinished(true);
		});
	}

	// The SDK calls back once the video has played, never while it is being asked to show.
	private static void Play(Action finished)
	{
		new GameObject("AdColonyVideo").AddComponent<Video>().finished = finished;
	}

	private class Video : MonoBehaviour
	{
		public Action finished;

		private void Update()
		{
			this.finished();
			Destroy(this.gameObject);
		}
	}
}
