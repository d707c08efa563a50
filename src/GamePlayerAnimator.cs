using System;
using UnityEngine;

/// <summary>
/// Plays the skater's run animations on its skin: skating, and the super skate take-off, flight and
/// landing, each pose held while its caller says so.
/// </summary>
public class GamePlayerAnimator : MonoBehaviour
{
	public GamePlayerSkinner skinner;

	private Func<bool> holding;
	private float holdTimer;
	private string next;

	public void GameStarted(Game game)
	{
		this.holding = null;
		this.Play("Skate");
	}

	public void BeginSuperSkate(Func<bool> keepFlying, float duration)
	{
		this.Play("SuperSkateStart");
		this.Hold(keepFlying, duration, "SuperSkateFly");
	}

	public void EndSuperSkate(Func<bool> keepFalling)
	{
		this.Play("SuperSkateLand");
		this.Hold(keepFalling, float.MaxValue, "Skate");
	}

	private void Hold(Func<bool> holding, float duration, string next)
	{
		this.holding = holding;
		this.holdTimer = duration;
		this.next = next;
	}

	private void Update()
	{
		if (this.holding == null)
		{
			return;
		}
		this.holdTimer -= Time.deltaTime;
		if (!this.holding() || this.holdTimer <= 0f)
		{
			this.holding = null;
			this.Play(this.next);
		}
	}

	// A skin without the animation keeps its pose.
	private void Play(string name)
	{
		AnimationPlayer player = this.skinner.skin.animationPlayer;
		AnimationDatabase.AnimationEntry entry = player.GetAnimation(name);
		if (entry != null)
		{
			player.Play(entry, true);
		}
	}
}
