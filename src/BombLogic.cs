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
			IEnemy enemy = elements[i] as IEnemy;
			if (enemy != null && elements[i].gameObject.activeInHierarchy && (elements[i].transform.position - position).magnitude <= radius)
			{
				enemy.Explode();
			}
		}
	}
}
