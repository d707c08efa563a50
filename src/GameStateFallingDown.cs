using System.Collections;
using UnityEngine;

/// <summary>
/// The skater has fallen off the roofs: it drops for a moment, then the run ends as any death does,
/// and a continue puts it back on the last roof.
/// </summary>
public class GameStateFallingDown : GameState
{
	private const float FallDuration = 1.5f;

	protected override void OnEnabled()
	{
		this.game.Session.TrySetDeathType(GameSession.GameDeathType.Falling, this.game.Player.transform.position);
		this.game.Player.HitPoints = 0;
	}

	protected override IEnumerator Logic()
	{
		for (float timer = 0f; timer < FallDuration; timer += Time.deltaTime)
		{
			this.game.Player.UpdatePlayer();
			yield return null;
		}
		yield return this.game.GetGameState<GameStatePlaying>(Game.State.Playing).EndGame(true, null);
	}
}
