using System;
using UnityEngine;

/// <summary>
/// A tab's button with a badge that asks for attention; owners hook its enabling and disabling.
/// </summary>
[RequireComponent(typeof(UIButtonSimple))]
public class MainMenuTabButton : MonoBehaviour
{
	public event Action<bool> BadgeChanged;

	public GameObject badge;

	public Action OnEnableHandler;

	public Action OnDisableHandler;

	public void SetBadge(bool active)
	{
		this.badge.SetActive(active);
		if (this.BadgeChanged != null)
		{
			this.BadgeChanged(active);
		}
	}

	private void OnEnable()
	{
		if (this.OnEnableHandler != null)
		{
			this.OnEnableHandler();
		}
	}

	private void OnDisable()
	{
		if (this.OnDisableHandler != null)
		{
			this.OnDisableHandler();
		}
	}
}
