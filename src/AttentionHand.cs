using UnityEngine;

/// <summary>
/// A pointing hand that moves from a source to a target in world space, once or over and over.
/// </summary>
public class AttentionHand : MonoBehaviour
{
	public float duration = 0.6f;

	private Vector3 source;

	private Vector3 target;

	private bool loopMovement;

	private float time;

	public void Begin(Vector3 source, Vector3 target, bool loopMovement)
	{
		this.source = source;
		this.target = target;
		this.loopMovement = loopMovement;
		this.time = 0f;
		this.transform.position = source;
	}

	private void Update()
	{
		this.time += Time.deltaTime;
		float t = this.loopMovement ? Mathf.Repeat(this.time, this.duration) : Mathf.Min(this.time, this.duration);
		this.transform.position = Vector3.Lerp(this.source, this.target, t / this.duration);
	}
}
