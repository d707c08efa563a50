using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUILocalizationProvider
{
	public static void Init() { throw new NotImplementedException(); }
}
