using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PlatformAlertView
{
	public static IEnumerator Show(GameDirector director, string title, string message, string button0, string button1, Action<int> callback) { throw new NotImplementedException(); }
}
