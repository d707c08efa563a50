using UnityEngine;

/// <summary>
/// What a button sends to its receiver: the button's object and its payload.
/// </summary>
public class UIEvent
{
	public GameObject sender;

	public object payload;
}
