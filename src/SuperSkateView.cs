/*
 * Plays the "super skate" banner. Two texts slide in from their anchors, shake while flash and
 * explosion particles play, then slide back out. The flow runs as a manually stepped fiber,
 * started in Show and advanced once per Update. The view's Finished flag is set when the flow
 * ends.
 */
using System.Collections;
using UnityEngine;

public class SuperSkateView : View, IGameView
{
	public float moveInDuration = 0.5f;
	public float waitDuration = 0.5f;
	public float moveOutDuration = 0.5f;
	
	public Transform leftText;
	public Transform rightText;
	public Transform leftAnchor;
	public Transform rightAnchor;
	public float ShakeStrength = 0.02f;
	
	public AnimationCurve moveIn;
	public AnimationCurve moveOut;

	public ParticleSystem flashEffect;
	public ParticleSystem explosionEffect;

	Vector3 leftEnd;
	Vector3 rightEnd;
	/// <summary>
	/// The end positions are captured only once. The texts finish each run at their anchors, so
	/// capturing again would record the anchors as the end positions.
	/// </summary>
	bool endInitialized;

	bool finished;

	Fibers.Fiber flowFiber;

	public void Initialize(GameMenu gameMenu)
	{
		finished = false;
		endInitialized = false;
	}

	public void Show(float delay)
	{
		finished = false;

		flowFiber = new Fibers.Fiber( Flow(delay), Fibers.FiberBucket.Manual );
		// The first step runs at once, so the texts snap to their anchors in the same frame Show
		// is called.
		flowFiber.Step ();
	}

	public float TotalDuration
	{
		get
		{
			// The start delay is excluded and only 40% of the move-out is counted. With the
			// defaults, this gives 0.5 + 0.5 + 0.2 = 1.2 seconds.
			return moveInDuration + waitDuration + moveOutDuration * 0.4f;
		}
	}

	public bool Finished
	{
		get
		{
			return finished;
		}
	}

	void Update()
	{
		if (flowFiber != null)
			flowFiber.Step ();
	}

	IEnumerator Flow(float delay)
	{
		if(!endInitialized)
		{
			leftEnd = leftText.position;
			rightEnd = rightText.position;

			endInitialized = true;
		}

		leftText.position = leftAnchor.position;
		rightText.position = rightAnchor.position;

		yield return FiberHelper.Wait(delay);

		yield return FiberHelper.Compound(
			FiberAnimations.MoveTransform(leftText, leftAnchor.position, leftEnd, moveIn, moveInDuration),
			FiberAnimations.MoveTransform(rightText, rightAnchor.position, rightEnd, moveIn, moveInDuration));
		
		flashEffect.Play();
		explosionEffect.Play();

		float timer = waitDuration;

		while (timer > 0f)
		{
			// Each frame picks a random x and y offset between -1 and 1, times ShakeStrength. The
			// z offset is always +1 times ShakeStrength.
			leftText.position = leftEnd + new Vector3(-1f + Random.value * 2f, -1f + Random.value * 2f, 1f) * ShakeStrength;
			rightText.position = rightEnd + new Vector3(-1f + Random.value * 2f, -1f + Random.value * 2f, 1f) * ShakeStrength;

			timer -= Time.deltaTime;
			yield return null;
		}

		// The move-out starts from the stored end positions rather than the shaken ones, so the
		// last shake offset is discarded.
		yield return FiberHelper.Compound(
			FiberAnimations.MoveTransform(leftText, leftEnd, leftAnchor.position, moveOut, moveOutDuration),
			FiberAnimations.MoveTransform(rightText, rightEnd, rightAnchor.position, moveOut, moveOutDuration));
		
		finished = true;
    }
}
