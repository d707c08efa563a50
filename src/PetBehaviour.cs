using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetBehaviour : MonoBehaviour
{
	public void Begin(Game game, GamePlayer player) { throw new NotImplementedException(); }
	public void Step() { throw new NotImplementedException(); }
	public void End() { throw new NotImplementedException(); }
}
