// Unity engine stand-in: loads assets from Resources/<path>.json; a missing asset gives null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// The folder that holds the assets; when unset, the nearest Resources folder above the program's.
		public static string Root;

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!loaded.TryGetValue(path, out asset) || asset == null)
			{
				string file = Path.Combine(FindRoot(), path + ".json");
				if (!File.Exists(file))
				{
					return null;
				}
				asset = type == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file)) : Serialization.LoadAsset(JToken.Parse(File.ReadAllText(file)), type, path);
				loaded[path] = asset;
			}
			GameObject prefab = asset as GameObject;
			if (prefab != null && typeof(Component).IsAssignableFrom(type))
			{
				return prefab.GetComponent(type);
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadAsset(Object asset)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void Reset()
		{
			loaded.Clear();
		}

		private static string FindRoot()
		{
			if (Root == null)
			{
				for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				{
					if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
					{
						Root = Path.Combine(dir.FullName, "Resources");
						break;
					}
				}
			}
			return Root ?? "Resources";
		}
	}
}
