using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Web requests over WWW. A request waits while the game is busy, is given up after the timeout
/// (in real seconds) and is sent again up to the retry count when no answer came. The callback
/// gets the finished request, or null when it timed out.
/// </summary>
public class TactileRequest
{
	private static Func<bool> isBusy = () => false;
	private static float timeout = 30.0f;
	private static int retries;

	public static void Configure(Func<bool> isBusy, float timeout, int retries)
	{
		TactileRequest.isBusy = isBusy;
		TactileRequest.timeout = timeout;
		TactileRequest.retries = retries;
	}

	public static IEnumerator Run(string url, byte[] postData, Hashtable headers, Action<WWW> callback)
	{
		Dictionary<string, string> headerTable = new Dictionary<string, string>();
		foreach (DictionaryEntry header in headers)
		{
			headerTable[(string)header.Key] = (string)header.Value;
		}
		
		WWW request = null;
		for (int attempt = 0; attempt <= retries; attempt++)
		{
			while (isBusy())
			{
				yield return null;
			}
			
			request = new WWW(url, postData, headerTable);
			Stopwatch clock = Stopwatch.StartNew();
			while (!request.isDone && clock.Elapsed.TotalSeconds < timeout)
			{
				yield return null;
			}
			
			if (!request.isDone)
			{
				request = null;
			}
			else if (request.error == null || request.bytes.Length > 0)
			{
				// Answered, even if with an error: sending again would get the same answer.
				break;
			}
		}
		callback(request);
	}
}
