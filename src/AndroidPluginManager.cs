using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidPluginManager
{
	public static AndroidJavaObject GetPlugin(string className) { throw new NotImplementedException(); }
}
