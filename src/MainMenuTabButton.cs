using System;
using UnityEngine;

public class MainMenuTabButton : MonoBehaviour
{
	public event Action<bool> BadgeChanged;

	public GameObject badge;

	public Action OnEnableHandler;

	public Action OnDisableHandler;
}
