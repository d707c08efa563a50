using System.Collections;
using UnityEngine;

/// <summary>
/// The police helicopter that chases the skater through the run. It keeps ahead of the camera, fires
/// a missile now and then, and pulls away while it is not allowed, as over offices and water.
/// </summary>
public class Helicopter : MonoBehaviour
{
	private static readonly Vector3 ChaseOffset = new Vector3(7f, 3f, 2f);
	private static readonly Vector3 AwayOffset = new Vector3(-12f, 12f, 2f);
	// Seconds of the skater's free run between missiles.
	private const float MissileInterval = 10f;

	public Missile missile;

	private Game game;
	private bool chasing;
	private float missileTimer;

	public bool ChopperAllowed { get; set; }

	public void Initialize(Game game)
	{
		this.game = game;
		this.ChopperAllowed = true;
	}

	public void GameStarted(Game game)
	{
		this.chasing = true;
		this.missileTimer = MissileInterval;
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
			if (this.MayFire() && (this.missileTimer -= Time.deltaTime) <= 0f)
			{
				this.missileTimer = MissileInterval;
				this.missile.Fire(this.game, this.game.Player.transform.position + new Vector3(0f, 0.4f, 0f));
			}
		}
	}

	// Missiles are fired only at a skater running freely: not during the start's boosts, the
	// tutorial, a pause, a flight or a death, and one at a time.
	private bool MayFire()
	{
		GamePlayer player = this.game.Player;
		return this.ChopperAllowed && !this.game.Paused && !this.game.InBoostSelectionMode && !this.game.Director.UserSettings.TutorialActive && !player.IsDead && !player.IsFlying && !this.missile.gameObject.activeSelf;
	}

	// A missile in flight when the run ends goes with the helicopter.
	private void OnDisable()
	{
		this.missile.gameObject.SetActive(false);
	}
}
