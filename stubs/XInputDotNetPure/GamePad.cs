// XInputDotNetPure stand-in: Xbox controller access; with no controller attached, vibration goes nowhere.
namespace XInputDotNetPure
{
	public static class GamePad
	{
		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
		}
	}
}
