// NativeX stand-in: the currency balances the ad network transfers to the player.
using System.Collections.Generic;

public class NativeXCurrencyData
{
	public List<NativeXBalance> balances = new List<NativeXBalance>();
}
