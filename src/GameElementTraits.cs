using UnityEngine;

/// <summary>
/// The base of everything a module spawns. The spawner applies the element's stored values with
/// Load, calls EnterGame when the element comes into play, GameUpdated every frame while it is in
/// play and GameExited when it is left behind.
/// </summary>
public class GameElementTraits : MonoBehaviour
{
	public void EnterGame(Game game, int moduleIndex)
	{
		GameEntered(game, moduleIndex);
	}

	protected virtual void GameEntered(Game game, int moduleIndex)
	{
	}

	public virtual void GameExited(Game game)
	{
	}

	public virtual void GameUpdated()
	{
	}

	public virtual void HandleDrawGizmo()
	{
	}

	public virtual void HandleDrawGizmoSelected()
	{
	}

	public virtual void Load(SerializerHelper serializer)
	{
	}
}
