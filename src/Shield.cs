using System;

/// <summary>
/// Takes the damage of the first hit while it runs, and is used up by it.
/// </summary>
[Serializable]
public class Shield : Powerup
{
	public override void Begin(Game game, GamePlayer player)
	{
		base.Begin(game, player);
		player.OnHit += this.Absorb;
	}

	private void Absorb(GamePlayer player, GamePlayer.HitInfo hitInfo)
	{
		if (hitInfo.Damage > 0)
		{
			hitInfo.Damage = 0;
			this.End();
		}
	}

	protected override void OnEnd()
	{
		this.player.OnHit -= this.Absorb;
	}
}
