using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundEffectsSpawner : MonoBehaviour
{
	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void SetPosition(float x, float y) { throw new NotImplementedException(); }
}
