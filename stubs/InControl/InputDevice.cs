// InControl stand-in: a controller device; this one has no controller behind it, so nothing is pressed and the stick rests.
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		private readonly InputControl action1 = new InputControl();
		private readonly InputControl action2 = new InputControl();

		public InputControl Action1
		{
			get { return this.action1; }
		}

		public InputControl Action2
		{
			get { return this.action2; }
		}

		public Vector2 Direction
		{
			get { return Vector2.zero; }
		}
	}
}
