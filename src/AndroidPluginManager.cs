/*
 * Each call creates a new Java object of the named class.
 */
using UnityEngine;

public static class AndroidPluginManager
{
	public static AndroidJavaObject GetPlugin(string className)
	{
		return new AndroidJavaObject(className);
	}
}
