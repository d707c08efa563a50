using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InAppProduct
{
	public string Identifier { get; set; }
	public string Type { get; set; }
	public int Amount { get; set; }
	public string FormattedPrice { get; set; }
	public InAppProductTactileInfo TactileInfo { get; set; }
}
