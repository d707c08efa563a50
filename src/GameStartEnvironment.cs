using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStartEnvironment : MonoBehaviour
{
	public Camera IdleCamera;
	public Camera BoardCamera;
	public Camera EventCamera;
	public Camera LookAtChopper;
	public Transform ModuleSpawnLocation;
	public Transform PlayerLocation;
	public Transform helicopterStartPosition;
	public Transform helicopterEndPosition;

	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void FadeToCamera(Camera camera) { throw new NotImplementedException(); }
	public IEnumerator FadeCamera(Camera camera) { throw new NotImplementedException(); }
	public void LookingAtChopper() { throw new NotImplementedException(); }
}
