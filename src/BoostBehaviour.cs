using UnityEngine;

/// <summary>
/// A boost taken into a run, made from its definition's prefab and carried by the skater until the
/// run ends. A boost may cancel the game over; those of higher priority are asked first.
/// </summary>
public class BoostBehaviour : MonoBehaviour
{
	protected Game game;
	protected GamePlayer player;

	public virtual void Begin(Game game, GamePlayer player)
	{
		this.game = game;
		this.player = player;
	}

	public virtual void End()
	{
		Destroy(this.gameObject);
	}

	public virtual int OnGameOverPriority()
	{
		return 0;
	}

	public virtual void OnGameOver(ref bool shouldCancel)
	{
	}
}
