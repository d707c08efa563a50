using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdProviderChartboost : AdProviderInterstitials
{
	public AdProviderChartboost(string appId, string appSignature, Dictionary<string, string> locations, IAdProviderInputBlocker inputBlocker) { throw new NotImplementedException(); }

	public override bool IsAvailable(string gameLocation)
	{
		throw new NotImplementedException();
	}

	public override IEnumerator Show(string gameLocation, bool requireCached, Func<bool> shouldShowCallback)
	{
		throw new NotImplementedException();
	}
}
