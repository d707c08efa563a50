using UnityEngine;

public class GameElementTraits : MonoBehaviour
{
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
