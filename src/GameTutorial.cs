using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameTutorial
{
	public void Start(Game game) { throw new NotImplementedException(); }
	public bool Run() { throw new NotImplementedException(); }
	public void End() { throw new NotImplementedException(); }
}
