/*
 * Inspector-set easing curve and duration for the button click animation.
 */
using UnityEngine;

public class InterfaceSettings : MonoBehaviour {

	public AnimationCurve ButtonClickCurve;
	public float ButtonClickDuration = 0.3f;

}
