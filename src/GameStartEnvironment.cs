using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// The rooftop where the menu stands and the run starts: its camera moves between the menu's views,
/// and the level is laid from ModuleSpawnLocation.
/// </summary>
public class GameStartEnvironment : MonoBehaviour
{
	// The menu's camera: a child of its own, so that moving it leaves the rooftop and the views in place.
	public new Camera camera;
	public Camera IdleCamera;
	public Camera BoardCamera;
	public Camera EventCamera;
	public Camera LookAtChopper;
	public Transform ModuleSpawnLocation;
	public Transform PlayerLocation;
	public Transform helicopterStartPosition;
	public Transform helicopterEndPosition;

	private Game game;
	private Fiber fiber = new Fiber(FiberBucket.Manual);

	public void Initialize(Game game)
	{
		this.game = game;
		this.camera.CopyFrom(this.IdleCamera);
	}

	public void FadeToCamera(Camera camera)
	{
		this.fiber.Start(this.FadeCamera(camera));
	}

	public IEnumerator FadeCamera(Camera camera)
	{
		AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		return FiberAnimations.AnimateCamera(this.camera, this.camera, camera, 0.5f, curve, curve, curve);
	}

	// The skater in the menu turns to the helicopter as it comes in.
	public void LookingAtChopper()
	{
		Transform character = this.game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).ActiveCharacter.transform;
		character.LookAt(this.game.Helicopter.transform.position);
	}

	private void Update()
	{
		this.fiber.Step();
	}
}
