/*
 * Advances a clock for the current entry each frame, scaled by TimeScale, and when it passes the
 * entry's length starts the waiting entry or wraps a loop. Databases are searched in load order,
 * so the first one holding a name wins.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a character's animations from the databases it has loaded; the menu animations are always
/// there. A looping or queued animation asked for while a one-shot runs follows it.
/// </summary>
public class AnimationPlayer : MonoBehaviour
{
	private readonly List<AnimationDatabase> databases = new List<AnimationDatabase>();

	private AnimationDatabase.AnimationEntry next;

	private bool nextLoops;

	private bool loop;

	private float time;

	public float TimeScale { get; set; } = 1f;

	public AnimationDatabase.AnimationEntry CurrentAnimation { get; private set; }

	private void Awake()
	{
		this.Load(Resources.Load<AnimationDatabase>("Animations/Menu"));
	}

	public void Load(AnimationDatabase database)
	{
		if (!this.databases.Contains(database))
		{
			this.databases.Add(database);
		}
	}

	public AnimationDatabase.AnimationEntry GetAnimation(string name)
	{
		foreach (AnimationDatabase database in this.databases)
		{
			AnimationDatabase.AnimationEntry entry = database.animations.Find(a => a.name == name);
			if (entry != null)
			{
				return entry;
			}
		}
		return null;
	}

	public void Play(AnimationDatabase.AnimationEntry entry, bool loop, float crossFade = 0f, bool queue = false)
	{
		// A looping or queued request waits only behind an unfinished one-shot: with a 1s one-shot
		// at time 0.4, the entry is stored and starts once Update sees time reach 1.
		if ((loop || queue) && this.CurrentAnimation != null && !this.loop && this.time < this.CurrentAnimation.length)
		{
			this.next = entry;
			this.nextLoops = loop;
			return;
		}
		this.next = null;
		this.CurrentAnimation = entry;
		this.loop = loop;
		this.time = 0f;
	}

	private void Update()
	{
		if (this.CurrentAnimation == null)
		{
			return;
		}
		this.time += Time.deltaTime * this.TimeScale;
		if (this.time >= this.CurrentAnimation.length)
		{
			if (this.next != null)
			{
				// Play resets time to 0, so any overshoot past the one-shot's end is dropped.
				this.Play(this.next, this.nextLoops);
			}
			else if (this.loop)
			{
				// Subtracting keeps the overshoot: length 1 and time 1.03 continue at 0.03.
				this.time -= this.CurrentAnimation.length;
			}
		}
	}
}
