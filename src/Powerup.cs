using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Powerup
{
	public PowerupType powerupType;

	public float TimeLeft { get { throw new NotImplementedException(); } }

	public void End() { throw new NotImplementedException(); }
	public virtual void SkateDistanceChanged(float meters) { throw new NotImplementedException(); }
}
