using UnityEngine;

/// <summary>
/// Takes one killing hit, or cancels one game over. With the regenerate ability it comes back a
/// while after it was used.
/// </summary>
public class ShieldBoost : BoostBehaviour
{
	public GameObject visuals;
	private const float RegenerateTime = 30f;

	private bool active;
	private float inactiveTimer;

	public override void Begin(Game game, GamePlayer player)
	{
		base.Begin(game, player);
		player.OnHit += this.Absorb;
		this.Activate();
	}

	public override void End()
	{
		this.player.OnHit -= this.Absorb;
		base.End();
	}

	public void Activate()
	{
		this.active = true;
		this.ShowVisuals(true);
	}

	public void Deactivate()
	{
		this.active = false;
		this.inactiveTimer = 0f;
		this.ShowVisuals(false);
	}

	public void ShowVisuals(bool show)
	{
		this.visuals.SetActive(show && this.active);
	}

	private void Absorb(GamePlayer player, GamePlayer.HitInfo hitInfo)
	{
		if (this.active && hitInfo.Damage > 0)
		{
			hitInfo.Damage = 0;
			this.Deactivate();
		}
	}

	private void Update()
	{
		if (!this.active && this.game.IsSpecialAbilityActive(SpecialAbility.RegenerateShield))
		{
			this.inactiveTimer += Time.deltaTime;
			if (this.inactiveTimer >= RegenerateTime)
			{
				this.Activate();
			}
		}
	}

	public override int OnGameOverPriority()
	{
		return 1;
	}

	// The skater goes on from where it is, no longer behind the camera.
	public override void OnGameOver(ref bool shouldCancel)
	{
		if (!shouldCancel && this.active)
		{
			shouldCancel = true;
			this.Deactivate();
			this.game.Session.CameraDistance = this.game.Session.SkateDistance;
		}
	}
}
