using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// The run's camera. GameStatePlaying moves it along with the skater; the views (super skate, boost,
/// game over...) are cameras whose rotation and zoom it blends to.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour
{
	public Camera SuperSkateView;
	public Camera SuperSkatePlayingView;
	public Camera SuperSkateFallDownView;
	public Camera BoostModuleView;
	public Camera GameOverView;
	public Camera GameOverInWaterCam;

	private Quaternion normalRotation;
	private float normalFieldOfView;
	private Fiber fiber = new Fiber(FiberBucket.Manual);
	private Transform follow;
	private bool hasZoneHeight;
	private float zoneHeight;

	public void Initialize(Game game)
	{
		this.normalRotation = this.transform.rotation;
		this.normalFieldOfView = this.camera.fieldOfView;
	}

	public void Reset()
	{
		this.fiber.Terminate();
		this.follow = null;
		this.hasZoneHeight = false;
		this.transform.rotation = this.normalRotation;
		this.camera.fieldOfView = this.normalFieldOfView;
	}

	public void SetEnabled(bool enabled)
	{
		this.camera.enabled = enabled;
	}

	// The height the camera holds while a view with a height is shown.
	public bool GetZoneHeight(out float height)
	{
		height = this.zoneHeight;
		return this.hasZoneHeight;
	}

	public void AnimateCamera(Camera view, float duration, Transform follow = null)
	{
		this.fiber.Start(this.Animate(view.transform.rotation, view.fieldOfView, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f), duration, follow));
	}

	public IEnumerator AnimateToCamera(Camera view, AnimationCurve curve, float duration, float height, Transform follow)
	{
		this.hasZoneHeight = true;
		this.zoneHeight = height;
		this.fiber.Terminate();
		return this.Animate(view.transform.rotation, view.fieldOfView, curve, duration, follow);
	}

	public void AnimateToNormal(float duration)
	{
		this.hasZoneHeight = false;
		this.fiber.Start(this.Animate(this.normalRotation, this.normalFieldOfView, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f), duration, null));
	}

	private IEnumerator Animate(Quaternion rotation, float fieldOfView, AnimationCurve curve, float duration, Transform follow)
	{
		this.follow = follow;
		Quaternion fromRotation = this.transform.rotation;
		float fromFieldOfView = this.camera.fieldOfView;
		for (float timer = 0f; timer <= duration; timer += Time.deltaTime)
		{
			float t = curve.Evaluate(Mathf.Clamp01(timer / duration));
			this.transform.rotation = Quaternion.Slerp(fromRotation, rotation, t);
			this.camera.fieldOfView = Mathf.Lerp(fromFieldOfView, fieldOfView, t);
			yield return null;
		}
	}

	private void LateUpdate()
	{
		this.fiber.Step();
		if (this.follow != null)
		{
			this.transform.LookAt(this.follow.position);
		}
	}
}
