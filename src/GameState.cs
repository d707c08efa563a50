using System;
using System.Collections;
using UnityEngine;

public class GameState : MonoBehaviour
{
	protected Game game;

	public bool Enabled
	{
		get { throw new NotImplementedException(); }
		set { throw new NotImplementedException(); }
	}

	public void Create(Game game)
	{
		throw new NotImplementedException();
	}

	public IEnumerator GetLogic()
	{
		throw new NotImplementedException();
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
