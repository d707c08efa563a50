// NativeX stand-in: one currency balance transferred by the ad network.
public class NativeXBalance
{
	public int Amount { get; set; }
	public string DisplayName { get; set; }
}
