using System;

/// <summary>
/// Doubles the score given while it runs.
/// </summary>
[Serializable]
public class ScoreDoubler : Powerup
{
	public override void Begin(Game game, GamePlayer player)
	{
		base.Begin(game, player);
		game.Session.ScoreMultiplier = 2;
	}

	protected override void OnEnd()
	{
		this.game.Session.ScoreMultiplier = 1;
	}
}
