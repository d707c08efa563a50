using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AudioPool
{
	public static void InitializePool(int size) { throw new NotImplementedException(); }
}
