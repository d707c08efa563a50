using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdProviderNativeX : AdProviderVideos
{
	public AdProviderNativeX(int appId, string packageName, string appName, Dictionary<string, List<string>> placements) { throw new NotImplementedException(); }

	public event Action<NativeXCurrencyData> balanceTransferredEvent;

	public Func<bool> blockCaching;

	public bool IsCaching() { throw new NotImplementedException(); }

	public override bool IsAvailable(string gameLocation)
	{
		throw new NotImplementedException();
	}

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		throw new NotImplementedException();
	}
}
