using System;
using System.Collections;
using Fibers.Animations;
using UnityEngine;

/// <summary>
/// Tweens for fibers to yield. Each curve maps the normalized time (0 to 1) to the share of the
/// way from the start value to the end value, and may overshoot.
/// </summary>
public static class FiberAnimations
{
	/// <summary>
	/// The most game time an animation advances in one frame, so a slow frame does not jump it.
	/// </summary>
	public static float MaxDeltaTime = 0.1f;

	public static IEnumerator MoveTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration)
	{
		return Tween.Run(duration, t => transform.position = Vector3.LerpUnclamped(from, to, curve.Evaluate(t)));
	}

	public static IEnumerator MoveLocalTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration)
	{
		return Tween.Run(duration, t => transform.localPosition = Vector3.LerpUnclamped(from, to, curve.Evaluate(t)));
	}

	public static IEnumerator RotateTransform(Transform transform, Quaternion from, Quaternion to, AnimationCurve curve, float duration)
	{
		return Tween.Run(duration, t => transform.localRotation = Quaternion.SlerpUnclamped(from, to, curve.Evaluate(t)));
	}

	public static IEnumerator ScaleTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration)
	{
		return Tween.Run(duration, t => transform.localScale = Vector3.LerpUnclamped(from, to, curve.Evaluate(t)));
	}

	/// <summary>
	/// Moves the camera from one camera's view to another's: world position, rotation, and the zoom
	/// (field of view and orthographic size), each along its own curve. Both views are read at the
	/// start.
	/// </summary>
	public static IEnumerator AnimateCamera(Camera camera, Camera from, Camera to, float duration, AnimationCurve positionCurve, AnimationCurve rotationCurve, AnimationCurve zoomCurve)
	{
		Vector3 fromPosition = from.transform.position;
		Vector3 toPosition = to.transform.position;
		Quaternion fromRotation = from.transform.rotation;
		Quaternion toRotation = to.transform.rotation;
		float fromFieldOfView = from.fieldOfView;
		float toFieldOfView = to.fieldOfView;
		float fromSize = from.orthographicSize;
		float toSize = to.orthographicSize;
		return Tween.Run(duration, t =>
		{
			camera.transform.position = Vector3.LerpUnclamped(fromPosition, toPosition, positionCurve.Evaluate(t));
			camera.transform.rotation = Quaternion.SlerpUnclamped(fromRotation, toRotation, rotationCurve.Evaluate(t));
			float zoom = zoomCurve.Evaluate(t);
			camera.fieldOfView = Mathf.LerpUnclamped(fromFieldOfView, toFieldOfView, zoom);
			camera.orthographicSize = Mathf.LerpUnclamped(fromSize, toSize, zoom);
		});
	}

	/// <summary>
	/// Calls the action once the delay has passed on the animations' clock.
	/// </summary>
	public static IEnumerator TimedEvent(float delay, Action action)
	{
		yield return Tween.Run(delay, null);
		action();
	}
}
