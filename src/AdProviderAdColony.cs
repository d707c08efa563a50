using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdProviderAdColony : AdProviderVideos
{
	public AdProviderAdColony(string appId, Dictionary<string, string> zones, Dictionary<string, bool> zonesRewarded) { throw new NotImplementedException(); }

	public override bool IsAvailable(string gameLocation)
	{
		throw new NotImplementedException();
	}

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		throw new NotImplementedException();
	}
}
