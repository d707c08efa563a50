using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Helicopter : MonoBehaviour
{
	public bool ChopperAllowed { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void GameStarted(Game game) { throw new NotImplementedException(); }
	public IEnumerator RevealAnimation(Vector3 from, Vector3 to, float duration) { throw new NotImplementedException(); }
}
