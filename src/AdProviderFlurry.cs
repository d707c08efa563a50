using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdProviderFlurry : AdProviderVideos
{
	public AdProviderFlurry(string appKey, string adSpace) { throw new NotImplementedException(); }

	public override bool IsAvailable(string gameLocation)
	{
		throw new NotImplementedException();
	}

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		throw new NotImplementedException();
	}
}
