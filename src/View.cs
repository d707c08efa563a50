using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A screen of the menu. A director makes the view on top of its stack modal and fades views in
/// and out; OnEnter runs as a fade in starts and OnFadeDone when a fade ends.
/// </summary>
public class View : UIContainer
{
	private const float FadeDuration = 0.25f;

	public virtual void OnEnable()
	{
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnFadeDone(IViewFadeDirection direction)
	{
	}

	/// <summary>
	/// Only the modal view's buttons react, so a view fading out below a new one ignores Escape.
	/// </summary>
	public void BeginModal()
	{
		this.SetButtonsEnabled(true);
	}

	public void EndModal(object result)
	{
		this.SetButtonsEnabled(false);
	}

	private void SetButtonsEnabled(bool value)
	{
		foreach (UIButtonSimple button in this.GetComponentsInChildren<UIButtonSimple>(true))
		{
			button.enabled = value;
		}
	}

	public IEnumerator Fade(IViewFadeDirection direction, Action done)
	{
		if (direction == IViewFadeDirection.In)
		{
			this.OnEnter();
		}
		yield return FiberHelper.Wait(FadeDuration);
		this.OnFadeDone(direction);
		done();
	}

	public void SetSizeAndDoLayout(Vector2 size)
	{
		this.size = size;
		this.DoLayout();
	}
}
