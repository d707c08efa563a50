using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TactileRequest
{
	public static void Configure(Func<bool> isBusy, float timeout, int retries) { throw new NotImplementedException(); }
	public static IEnumerator Run(string url, byte[] postData, Hashtable headers, Action<WWW> callback) { throw new NotImplementedException(); }
}
