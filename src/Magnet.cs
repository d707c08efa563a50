/*
 * Each frame, pulls the active spawned coins that are near the player towards a point half a unit
 * above the player.
 */
using System;
using UnityEngine;

/// <summary>
/// Pulls the coins within Range towards the skater at Acceleration units a second.
/// </summary>
[Serializable]
public class Magnet : Powerup
{
	public float Range;
	public float Acceleration;

	public override void Update()
	{
		base.Update();
		Vector3 target = this.player.transform.position + new Vector3(0f, 0.5f, 0f);
		BetterList<GameElementTraits> elements = this.game.LevelSpawner.GameElementSpawner.SpawnedElements;
		for (int i = 0; i < elements.size; i++)
		{
			Coin coin = elements[i] as Coin;
			if (coin != null && coin.gameObject.activeInHierarchy)
			{
				Vector3 toPlayer = target - coin.transform.position;
				// The distance is measured from that raised point, and a coin exactly at Range is
				// not pulled.
				if (toPlayer.magnitude < this.Range)
				{
					// The step is Acceleration × deltaTime, for example 10 × 0.02 = 0.2 units, and
					// MoveTowards stops at the target.
					coin.transform.position = Vector3.MoveTowards(coin.transform.position, target, this.Acceleration * Time.deltaTime);
				}
			}
		}
	}
}
