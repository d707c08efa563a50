using UnityEngine;

// The objects the game's scene holds: the Game with the components its fields refer to, the
// controller input manager and the boot object.
public static class HostScene
{
	// Starts the local stand-in of the game's server and points the game's outside hosts at it.
	public static int StartServer(string stateFile)
	{
		int port = CloudServer.Start(0, stateFile);
		foreach (string host in new[] { Constants.CLOUD_HOST, "graph.facebook.com", "gamethrive.com" })
		{
			WWW.HostMap[host] = "127.0.0.1:" + port;
		}
		return port;
	}

	public static Game Create()
	{
		Game game = null;
		Engine.CreateSceneObject(() => new GameObject("ControllerInputManager", typeof(ControllerInputManager)));
		Engine.CreateSceneObject(() =>
		{
			GameObject root = new GameObject("Game");
			game = root.AddComponent<Game>();
			return root;
		});
		Engine.CreateSceneObject(() =>
		{
			GameObject boot = new GameObject("Boot");
			boot.AddComponent<GameLoader>().game = game;
			return boot;
		});
		return game;
	}
}
