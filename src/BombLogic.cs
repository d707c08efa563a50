/*
 * Goes through every element the level spawner has out, then the helicopter's missile, and
 * explodes each one that is an enemy, is active and lies within the radius.
 */
using UnityEngine;

/// <summary>
/// Blows up the enemies around a point.
/// </summary>
public class BombLogic
{
	private Game game;

	public BombLogic(Game game)
	{
		this.game = game;
	}

	public void BombEnemies(Vector3 position, float radius)
	{
		BetterList<GameElementTraits> elements = this.game.LevelSpawner.GameElementSpawner.SpawnedElements;
		for (int i = 0; i < elements.size; i++)
		{
			Bomb(elements[i], position, radius);
		}
		Bomb(this.game.Helicopter.missile, position, radius);
	}

	/// <summary>
	/// Distance is measured in full 3D, and an element exactly at the radius still explodes.
	/// </summary>
	private static void Bomb(Component element, Vector3 position, float radius)
	{
		IEnemy enemy = element as IEnemy;
		if (enemy != null && element.gameObject.activeInHierarchy && (element.transform.position - position).magnitude <= radius)
		{
			enemy.Explode();
		}
	}
}
