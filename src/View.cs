using System;
using System.Collections;
using UnityEngine;

public class View : UIContainer
{
	public virtual void OnEnable()
	{
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnFadeDone(IViewFadeDirection direction)
	{
	}

	public void BeginModal()
	{
		throw new NotImplementedException();
	}

	public void EndModal(object result)
	{
		throw new NotImplementedException();
	}

	public IEnumerator Fade(IViewFadeDirection direction, Action done)
	{
		throw new NotImplementedException();
	}

	public void SetSizeAndDoLayout(Vector2 size)
	{
		throw new NotImplementedException();
	}
}
