using UnityEngine;

// The objects the game's scene holds: the Game with the components its fields refer to, the
// controller input manager and the boot object.
public static class HostScene
{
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
