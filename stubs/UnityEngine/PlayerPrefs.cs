// Unity engine stand-in: player preferences, written by Save to a file in the folder the host names (kept in memory when none is named).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;
		private static string folder;

		// The host's part: the folder whose prefs file holds this player's data; null keeps them in memory.
		public static string Folder
		{
			get { return folder; }
			set
			{
				folder = value;
				values = null;
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(folder, "playerprefs.json"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = folder != null && File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
						: new Dictionary<string, object>();
				}
				return values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = (long)value;
		}

		public static void Save()
		{
			if (folder != null)
			{
				Directory.CreateDirectory(folder);
				File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
			}
		}
	}
}
