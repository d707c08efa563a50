using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookLoginNagManager
{
	public bool MarkRun(int everyNthRun, int minInterval, int maxTimes) { throw new NotImplementedException(); }
}
