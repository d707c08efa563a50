// InControl stand-in: the controller input manager, with no controller attached.
namespace InControl
{
	public static class InputManager
	{
		private static readonly InputDevice noDevice = new InputDevice();

		public static InputDevice ActiveDevice
		{
			get { return noDevice; }
		}

		public static void Setup()
		{
		}

		public static void Update()
		{
		}
	}
}
