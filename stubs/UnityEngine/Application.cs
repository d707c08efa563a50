// Part of the Unity engine stand-in.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string dataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		// Settable so the host can name the folder; the folder exists once it is asked for, as on a device.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static RuntimePlatform platform { get; } = RuntimePlatform.Android;

		public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;

		public static int targetFrameRate { get; set; } = -1;

		// Set by Quit, cleared by Engine.Reset; the host reads it and stops stepping the player loop.
		public static bool isQuitting { get; internal set; }

		public static event Action quitting;

		// The last URL handed to the device's browser, mail or store.
		public static string LastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			LastOpenedURL = url;
			Engine.Record("Application", "opened " + url);
		}

		public static void Quit()
		{
			if (isQuitting)
			{
				return;
			}
			isQuitting = true;
			if (quitting != null)
			{
				quitting();
			}
		}
	}
}
