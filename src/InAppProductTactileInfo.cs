using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InAppProductTactileInfo
{
	public static string IdentifierPrefix = "";
	public string Identifier { get; set; }
	public string Type { get; set; }
	public int Amount { get; set; }
	public float Price { get; set; }
	public string FormattedPrice { get; set; }
	public InAppProductTactileInfo OnSale { get; set; }
}
