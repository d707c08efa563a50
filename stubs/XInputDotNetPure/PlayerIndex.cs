// XInputDotNetPure stand-in: the four controller slots.
namespace XInputDotNetPure
{
	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four,
	}
}
