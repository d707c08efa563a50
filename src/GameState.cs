using System.Collections;
using UnityEngine;

/// <summary>
/// One of Game's states: Game creates it with new, turns it on and off through Enabled and runs its
/// Logic in the game loop.
/// </summary>
public class GameState : MonoBehaviour
{
	protected Game game;

	private bool isEnabled;

	public bool Enabled
	{
		get { return this.isEnabled; }
		set
		{
			if (this.isEnabled == value)
			{
				return;
			}
			this.isEnabled = value;
			if (value)
			{
				this.OnEnabled();
			}
			else
			{
				this.OnDisabled();
			}
		}
	}

	public void Create(Game game)
	{
		this.game = game;
		this.Initialize(game);
	}

	public IEnumerator GetLogic()
	{
		return this.Logic();
	}

	protected virtual void Initialize(Game game)
	{
	}

	protected virtual IEnumerator Logic()
	{
		yield break;
	}

	protected virtual void OnEnabled()
	{
	}

	protected virtual void OnDisabled()
	{
	}
}
