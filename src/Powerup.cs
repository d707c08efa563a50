using System;
using UnityEngine;

/// <summary>
/// A power-up picked up in a run: it runs for the duration of its upgrade level and ends itself.
/// The database holds one of each kind, read from its asset, and hands out copies.
/// </summary>
[Serializable]
public class Powerup
{
	public PowerupType powerupType;
	public string guid;
	// The mission event of picking this kind up, if it has one.
	public GameEventType? pickupEvent;
	// Seconds of the power-up at each upgrade level, from level 1.
	public float[] durations = new float[0];

	protected Game game;
	protected GamePlayer player;
	protected float timeLeft;

	public float TimeLeft
	{
		get { return this.timeLeft; }
	}

	public Powerup Clone()
	{
		return (Powerup)this.MemberwiseClone();
	}

	public virtual void Begin(Game game, GamePlayer player)
	{
		this.game = game;
		this.player = player;
		int level = game.Director.UserSettings.Powerups.GetPowerupLevel(this.powerupType);
		this.timeLeft = this.durations[Mathf.Clamp(level - 1, 0, this.durations.Length - 1)];
	}

	public virtual void Update()
	{
		this.timeLeft -= Time.deltaTime;
		if (this.timeLeft <= 0f)
		{
			this.End();
		}
	}

	public void End()
	{
		if (this.player.ActivePowerups.Remove(this))
		{
			this.OnEnd();
		}
	}

	protected virtual void OnEnd()
	{
	}

	public virtual void SkateDistanceChanged(float meters)
	{
	}
}
