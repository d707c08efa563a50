using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameView : View, IGameView
{
	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public bool Finished { get { throw new NotImplementedException(); } }
	public void Begin() { throw new NotImplementedException(); }
}
