/*
 * Base of video providers; Show reports whether the video completed.
 */
using System;
using System.Collections;

public abstract class AdProviderVideos
{
	public abstract bool IsAvailable(string gameLocation);

	public abstract IEnumerator Show(string gameLocation, Action<bool> didComplete);
}
