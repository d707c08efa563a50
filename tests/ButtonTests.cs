/*
 * Checks that a simple UI button, on OnClick, calls the named method on its receiver with a
 * UIEvent whose sender is the button's object and whose payload is its ID, not its payload string.
 */
using UnityEngine;
using Xunit;

public class ButtonTests
{
	private class Receiver : MonoBehaviour
	{
		public UIEvent received;

		private void Clicked(UIEvent e)
		{
			this.received = e;
		}
	}

	[Fact]
	public void ClickSendsTheIdAsPayloadToTheReceiver()
	{
		Engine.Reset();
		Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
		UIButtonSimple button = new GameObject("button").AddComponent<UIButtonSimple>();
		button.receiver = receiver.gameObject;
		button.methodName = "Clicked";
		button.payload = "ignored";
		button.ID = 3;

		button.gameObject.SendMessage("OnClick");

		Assert.Same(button.gameObject, receiver.received.sender);
		Assert.Equal(3, receiver.received.payload);
	}
}
