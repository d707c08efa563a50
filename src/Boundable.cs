using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boundable : MonoBehaviour
{
	public Bounds Bounds { get { throw new NotImplementedException(); } }
}
