using System;
using UnityEngine;

/// <summary>
/// The rocket: flies the skater above the roofs for its length, counted in meters skated.
/// </summary>
[Serializable]
public class Jet : Powerup
{
	// How high above the camera the rocket flies.
	private const float Height = 2f;

	private FlyLogic flyLogic;

	public override void Begin(Game game, GamePlayer player)
	{
		base.Begin(game, player);
		this.flyLogic = new FlyLogic(game, player);
		this.flyLogic.Begin(player.transform.position, 3f, true, true);
	}

	public override void Update()
	{
		this.flyLogic.FlyTowards(this.game.gameCamera.transform.TransformPoint(new Vector3(0f, Height, 0f)));
		if (this.timeLeft <= 0f)
		{
			this.End();
		}
	}

	public override void SkateDistanceChanged(float meters)
	{
		this.timeLeft -= meters;
	}

	protected override void OnEnd()
	{
		this.flyLogic.End();
	}
}
