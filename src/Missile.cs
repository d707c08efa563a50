using UnityEngine;

/// <summary>
/// The helicopter's missile: after a warning at the skater's height it leaves the helicopter ahead
/// and flies straight back at that height; it kills the skater it meets.
/// </summary>
public class Missile : MonoBehaviour, IEnemy
{
	// The warning sign's time on screen.
	private const float WarningTime = 1.2f;

	private Game game;
	private Vector3 position;
	private float warningTimer;

	public void Fire(Game game, Vector3 target)
	{
		this.game = game;
		this.position = target;
		this.warningTimer = WarningTime;
		this.transform.localPosition = Vector3.zero;
		this.gameObject.SetActive(true);
		game.EmitWarning(target);
	}

	public void Explode()
	{
		this.game.Director.ParticleEffects.enemiesPuff.Play(this.transform.position, true);
		this.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (this.game.Paused)
		{
			return;
		}
		if (this.warningTimer > 0f)
		{
			this.warningTimer -= Time.deltaTime;
			this.position.x = this.transform.position.x;
			return;
		}
		this.position.x -= this.game.Settings.SkateSpeed * this.game.Settings.MissileSpeedMultiplier * Time.deltaTime;
		this.transform.position = this.position;
		Vector3 distance = this.position - this.game.Player.transform.position;
		if (Mathf.Abs(distance.x) < 0.4f && Mathf.Abs(distance.y - 0.4f) < 0.5f)
		{
			this.game.Player.Hit(GameSession.GameDeathType.Missile, true);
			this.Explode();
		}
		else if (distance.x < -10f)
		{
			this.gameObject.SetActive(false);
		}
	}
}
