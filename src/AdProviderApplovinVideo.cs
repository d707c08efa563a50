using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdProviderApplovinVideo : AdProviderVideos
{
	public AdProviderApplovinVideo(string key) { throw new NotImplementedException(); }

	public Func<bool> blockAvailability;

	public bool IsShowing { get { throw new NotImplementedException(); } }

	public override bool IsAvailable(string gameLocation)
	{
		throw new NotImplementedException();
	}

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		throw new NotImplementedException();
	}
}
