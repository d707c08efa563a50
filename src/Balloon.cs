using System;

/// <summary>
/// Lightens the skater while it runs: jumps go higher and falls are slow.
/// </summary>
[Serializable]
public class Balloon : Powerup
{
	public override void Begin(Game game, GamePlayer player)
	{
		base.Begin(game, player);
		player.GravityMultiplier = 0.4f;
	}

	protected override void OnEnd()
	{
		this.player.GravityMultiplier = 1f;
	}
}
