using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyLogic
{
	public FlyLogic(Game game, GamePlayer player) { throw new NotImplementedException(); }
	public void Begin(Vector3 position, float time, bool a, bool b) { throw new NotImplementedException(); }
	public void End() { throw new NotImplementedException(); }
	public void FlyTowards(Vector3 position) { throw new NotImplementedException(); }
	public bool IsAboveGround() { throw new NotImplementedException(); }
}
