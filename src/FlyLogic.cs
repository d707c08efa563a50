using UnityEngine;

/// <summary>
/// Flies the skater: no gravity, a climb towards the height it is steered to, hits that do no
/// damage, and cloud bridges that stay up a while after landing.
/// </summary>
public class FlyLogic
{
	private Game game;
	private GamePlayer player;
	private float landingTime;
	private bool shielded;

	public FlyLogic(Game game, GamePlayer player)
	{
		this.game = game;
		this.player = player;
	}

	public void Begin(Vector3 position, float landingTime, bool trail, bool shielded)
	{
		this.landingTime = landingTime;
		this.shielded = shielded;
		this.player.SetPosition(position);
		this.player.IsFlying = true;
		this.player.GravityMultiplier = 0f;
		this.player.StopGrinding();
		this.player.GrindingDisabled = true;
		if (trail)
		{
			this.player.trailEffect.TurnOn();
		}
		if (shielded)
		{
			this.player.OnHit += this.NoDamage;
		}
	}

	private void NoDamage(GamePlayer player, GamePlayer.HitInfo hitInfo)
	{
		hitInfo.Damage = 0;
	}

	public void End()
	{
		this.player.IsFlying = false;
		this.player.GravityMultiplier = 1f;
		this.player.GrindingDisabled = false;
		this.player.FlyingEndedTimer = this.landingTime;
		this.player.trailEffect.TurnOff();
		if (this.shielded)
		{
			this.player.OnHit -= this.NoDamage;
		}
	}

	// Climbs or sinks towards the position's height, closing a third of the gap each tenth of a second.
	public void FlyTowards(Vector3 position)
	{
		Vector3 movement = this.player.Movement;
		movement.y = (position.y - this.player.transform.position.y) * 3f;
		this.player.Movement = movement;
	}

	public bool IsAboveGround()
	{
		GameLevelSpawner spawner = this.game.LevelSpawner;
		return !spawner.HasCurrentStartAnchor || this.player.transform.position.y > spawner.CurrentStartAnchor.y;
	}
}
