using UnityEngine;

// The start's host: plays the engine's part for the game's scripts.
public static class Program
{
	public static int Main(string[] args)
	{
		GameObject root = Engine.CreateSceneObject(() => new GameObject("Scene"));
		for (int i = 0; i < 60; i++)
		{
			Engine.Step();
		}
		System.Console.WriteLine("frames: " + Time.frameCount + ", objects alive: " + (root != null));
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}
