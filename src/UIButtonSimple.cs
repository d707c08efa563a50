/*
 * A button that, when clicked or pressed according to clickType, reports to UIGlobalEvents and
 * sends a UIEvent to a configured receiver method. Escape can trigger it too when its layer's
 * camera is the top main view camera and is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class UIButtonSimple : MonoBehaviour
{
	public enum ClickType { Click, Press }

	[HideInInspector]
	public object payload;

	[HideInInspector]
	public GameObject receiver;

	[HideInInspector]
	public string methodName;

	public int ID = -1;

	public bool shouldPressOnEscape;

	public bool shouldPressOnControllerA;

	public bool shouldPressOnControllerX;

	public bool hideIfController;

	public UIButtonSimple.ClickType clickType;

	private void OnClick()
	{
		if (this.clickType == UIButtonSimple.ClickType.Click)
		{
			UIGlobalEvents.InvokeButtonClick(base.gameObject);
			this.FireEvent();
		}
	}

	private void OnPress(object value)
	{
		bool isPressed = (bool)value;
		// Press buttons fire only on press-down; the release call from Update does nothing.
		if (this.clickType == UIButtonSimple.ClickType.Press && isPressed)
		{
			UIGlobalEvents.InvokeButtonPress(base.gameObject);
			this.FireEvent();
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (!this.shouldPressOnEscape)
		{
			return;
		}
		UICamera uicamera = UICamera.FindCameraForLayer(base.gameObject.layer);
		if (uicamera != UICamera.TopMainViewCamera)
		{
			return;
		}
		if (uicamera == null)
		{
			return;
		}
		if (!uicamera.enabled)
		{
			return;
		}
		if (this.shouldPressOnEscape)
		{
			bool keyDown = Input.GetKeyDown(KeyCode.Escape);
			if (keyDown)
			{
				if (this.clickType == UIButtonSimple.ClickType.Click)
				{
					this.OnClick();
				}
				else
				{
					this.OnPress(true);
				}
			}
			if (this.clickType == UIButtonSimple.ClickType.Press)
			{
				bool keyUp = Input.GetKeyUp(KeyCode.Escape);
				if (keyUp)
				{
					this.OnPress(false);
				}
			}
		}
	}

	private void FireEvent()
	{
		if (this.receiver != null && !string.IsNullOrEmpty(this.methodName))
		{
			// A non-negative ID replaces payload, so the receiver gets the ID boxed as an int. The
			// default of -1 leaves payload as it was set.
			if (this.ID >= 0)
			{
				this.payload = this.ID;
			}
			this.receiver.SendMessage(this.methodName, new UIEvent
			{
				sender = base.gameObject,
				payload = this.payload
			});
		}
	}
}
