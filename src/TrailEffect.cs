using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrailEffect : MonoBehaviour
{
	public void TurnOn() { throw new NotImplementedException(); }
	public void TurnOff() { throw new NotImplementedException(); }
}
