using System;
using System.IO;
using UnityEngine;

// The start's host: plays the engine's part for the game's scripts.
// Usage: Host [prefs folder] [Facebook player name]
public static class Program
{
	public static int Main(string[] args)
	{
		string folder = Path.GetFullPath(args.Length > 0 ? args[0] : "prefs");
		Directory.CreateDirectory(folder);
		PlayerPrefs.Folder = folder;
		Application.persistentDataPath = folder;
		using (StreamWriter log = new StreamWriter(Path.Combine(folder, "log.txt")) { AutoFlush = true })
		{
			Console.SetError(log);
			HostScene.StartServer(Path.Combine(folder, "server.json"));
			FacebookSdk.PlayerName = args.Length > 1 ? args[1] : "Player";
			Commands commands = new Commands(HostScene.Create(), Console.Out);
			string line;
			while (!commands.Quit && (line = Console.ReadLine()) != null)
			{
				commands.Run(line);
			}
			Engine.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
			CloudServer.Stop();
		}
		return 0;
	}
}
