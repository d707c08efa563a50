/// <summary>
/// Once in a run, turns the game over into a last rocket flight that blows up the enemies around.
/// </summary>
public class FinalBlastBoost : BoostBehaviour
{
	private bool used;

	public override void OnGameOver(ref bool shouldCancel)
	{
		if (shouldCancel || this.used)
		{
			return;
		}
		this.used = true;
		shouldCancel = true;
		this.player.HitPoints = 1;
		this.game.Session.CameraDistance = this.game.Session.SkateDistance;
		new BombLogic(this.game).BombEnemies(this.player.transform.position, 9f);
		HeadStartBoost.RocketFlight(this.game, this.player, 150f);
	}
}
