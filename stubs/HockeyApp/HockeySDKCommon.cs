// HockeyApp stand-in: the crash reporting SDK's test crashes, each throwing the exception its name says.
using System;

public static class HockeySDKCommon
{
	public static void forceCrashNullPointer()
	{
		object nothing = null;
		nothing.ToString();
	}

	public static void forceCrashRaiseException()
	{
		throw new Exception("HockeySDK test crash: raised exception");
	}

	public static void forceCrashThrowException()
	{
		throw new Exception("HockeySDK test crash: thrown exception");
	}
}
