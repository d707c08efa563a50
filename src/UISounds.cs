using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISounds
{
	public void Initialize(Game game) { throw new NotImplementedException(); }
}
