using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public Camera SuperSkateView;
	public Camera SuperSkatePlayingView;
	public Camera SuperSkateFallDownView;
	public Camera BoostModuleView;
	public Camera GameOverView;
	public Camera GameOverInWaterCam;

	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void Reset() { throw new NotImplementedException(); }
	public void SetEnabled(bool enabled) { throw new NotImplementedException(); }
	public bool GetZoneHeight(out float height) { throw new NotImplementedException(); }
	public void AnimateCamera(Camera view, float duration, Transform follow = null) { throw new NotImplementedException(); }
	public IEnumerator AnimateToCamera(Camera view, AnimationCurve curve, float duration, float height, Transform follow) { throw new NotImplementedException(); }
	public void AnimateToNormal(float duration) { throw new NotImplementedException(); }
}
