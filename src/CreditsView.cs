using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsView : View, IGameView
{
	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public bool Finished { get { throw new NotImplementedException(); } }
	public void Show() { throw new NotImplementedException(); }
}
