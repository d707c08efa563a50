using System.Collections;
using UnityEngine;

/// <summary>
/// The police helicopter that chases the skater through the run. It keeps beside the camera, and
/// pulls away while it is not allowed, as over offices and water.
/// </summary>
public class Helicopter : MonoBehaviour
{
	private static readonly Vector3 ChaseOffset = new Vector3(-3f, 3f, 2f);
	private static readonly Vector3 AwayOffset = new Vector3(-12f, 12f, 2f);

	private Game game;
	private bool chasing;

	public bool ChopperAllowed { get; set; }

	public void Initialize(Game game)
	{
		this.game = game;
		this.ChopperAllowed = true;
	}

	public void GameStarted(Game game)
	{
		this.chasing = true;
	}

	public IEnumerator RevealAnimation(Vector3 from, Vector3 to, float duration)
	{
		this.chasing = false;
		return FiberAnimations.MoveTransform(this.transform, from, to, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f), duration);
	}

	private void LateUpdate()
	{
		if (this.chasing && this.game.CurrentState == Game.State.Playing)
		{
			Vector3 target = this.game.gameCamera.transform.position + (this.ChopperAllowed ? ChaseOffset : AwayOffset);
			this.transform.position = Vector3.Lerp(this.transform.position, target, 2f * Time.deltaTime);
		}
	}
}
