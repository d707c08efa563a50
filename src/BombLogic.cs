using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombLogic
{
	public BombLogic(Game game) { throw new NotImplementedException(); }
	public void BombEnemies(Vector3 position, float radius) { throw new NotImplementedException(); }
}
