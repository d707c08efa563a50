using System;
using UnityEngine;

/// <summary>
/// Raised for every button click and press, for listeners that react to any button.
/// </summary>
public static class UIGlobalEvents
{
	public static event Action<GameObject, object> OnClick;

	public static event Action<GameObject, object> OnPress;

	public static void InvokeButtonClick(GameObject button)
	{
		if (OnClick != null)
		{
			OnClick(button, null);
		}
	}

	public static void InvokeButtonPress(GameObject button)
	{
		if (OnPress != null)
		{
			OnPress(button, true);
		}
	}
}
