using UnityEngine;

/// <summary>
/// While enabled, swings its transform's scale between one and the given scale, drawing the eye;
/// disabling it puts the scale back.
/// </summary>
public class TransformAnimator : MonoBehaviour
{
	public Vector3 scale = new Vector3(1.1f, 1.1f, 1f);

	public float period = 1f;

	private Vector3 restScale = Vector3.one;

	private float time;

	private void OnEnable()
	{
		this.restScale = this.transform.localScale;
		this.time = 0f;
	}

	private void Update()
	{
		this.time += Time.deltaTime;
		float t = Mathf.PingPong(this.time * 2f / this.period, 1f);
		this.transform.localScale = Vector3.Scale(this.restScale, Vector3.Lerp(Vector3.one, this.scale, t));
	}

	private void OnDisable()
	{
		this.transform.localScale = this.restScale;
	}
}
