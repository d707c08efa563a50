using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUILocalization
{
	public static string Get(string key) { throw new NotImplementedException(); }
}
