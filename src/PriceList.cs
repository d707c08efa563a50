using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PriceList
{
	public List<PriceDefinition> Prices { get; set; }

	public PriceDefinition GetPrice(string id) { throw new NotImplementedException(); }
}
