using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Magnet : Powerup
{
	public float Range;
	public float Acceleration;
}
