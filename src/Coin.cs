using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : GameElementTraits
{
	public void Pickup(bool playSound) { throw new NotImplementedException(); }
}
