using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ActivityManager
{
	public static event Action onResumeEvent;
	public static event Action onNewIntentEvent;
	public static event Action<string> onOpenUrlEvent;
}
