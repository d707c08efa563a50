// DeltaDNA stand-in: the SDK's MiniJSON namespace; the game only imports it, so it holds an empty Json class.
namespace DeltaDNA.MiniJSON
{
	public static class Json
	{
	}
}
