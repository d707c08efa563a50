using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Modifier
{
	public static class Feature
	{
		public const int Coins = 24;
	}

	public string LocalizedName() { throw new NotImplementedException(); }
}
