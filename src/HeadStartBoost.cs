/// <summary>
/// Starts the run with a rocket flight of 250 meters.
/// </summary>
public class HeadStartBoost : BoostBehaviour
{
	public override void Begin(Game game, GamePlayer player)
	{
		base.Begin(game, player);
		RocketFlight(game, player, 250f);
	}

	// A rocket flight that is not a pickup.
	public static void RocketFlight(Game game, GamePlayer player, float meters)
	{
		Jet jet = (Jet)game.Powerups.CreatePowerUp(game.Powerups.GetPowerupGUIDFromType(PowerupType.Rocket));
		jet.durations = new float[] { meters };
		player.ActivePowerups.Add(jet);
		jet.Begin(game, player);
	}
}
