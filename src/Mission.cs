using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission
{
	public MissionDefinition Definition { get { throw new NotImplementedException(); } }
	public bool IsComplete { get { throw new NotImplementedException(); } }
	public float Percentage { get { throw new NotImplementedException(); } }
}
