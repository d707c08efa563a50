// InControl stand-in: one button of a controller device, never pressed.
namespace InControl
{
	public class InputControl
	{
		public bool IsPressed
		{
			get { return false; }
		}

		public bool WasPressed
		{
			get { return false; }
		}
	}
}
