// Part of the Unity engine stand-in.
using System;

namespace UnityEngine
{
	// The log goes to standard error, so the host's standard output carries only what it prints.
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}
	}
}
