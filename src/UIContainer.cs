using System;
using UnityEngine;

public class UIContainer : MonoBehaviour
{
	public Vector2 size;

	public bool layoutChildren;

	public VerticalAnchor VerticalAnchor;

	protected virtual void Awake()
	{
	}

	public void DoLayout()
	{
		throw new NotImplementedException();
	}

	public Vector2 ScreenToContainerCoords(Vector3 screenPosition)
	{
		throw new NotImplementedException();
	}
}
