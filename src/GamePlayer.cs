using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skater: rolls forward at MovementSpeed through its CharacterController, falls with gravity,
/// jumps, grinds rails, stumbles and dies, and carries the run's power-ups and boosts.
/// </summary>
public class GamePlayer : MonoBehaviour
{
	public delegate void CollisionEventHandler(GamePlayer player, ControllerColliderHit hit);

	public delegate void HitEventHandler(GamePlayer player, GamePlayer.HitInfo hitInfo);

	public class HitInfo
	{
		public int Damage;
	}

	public event CollisionEventHandler OnCollision;
	public event HitEventHandler OnHit;
	public event Action<GamePlayer, int> Jumped;

	public Func<float> MovementSpeed;
	public Transform _transform;
	public CharacterController controller;
	public GamePlayerSkinner skinner;
	public GamePlayerAnimator animator;
	public TrailEffect trailEffect;

	// A stumble slows the skater down for this long.
	private const float StumbleDuration = 1.5f;

	private Game game;
	private Vector3 movement;
	private Vector3 velocity;
	private int jumpCount;
	private int hitPoints = 1;
	private bool grinding;
	private bool stumbling;
	private float stumbleTimer;
	private float meters;
	private float streakMeters;
	private readonly HashSet<int> rainbows = new HashSet<int>();

	public List<BoostBehaviour> ActiveBoosts { get; private set; }
	public List<Powerup> ActivePowerups { get; private set; }
	public bool IsDrowning { get; private set; }
	public bool IsFlying { get; set; }
	public float FlyingEndedTimer { get; set; }
	public float GravityMultiplier { get; set; }
	public bool GrindingDisabled { get; set; }
	public bool IsResurrecting { get; set; }
	public Vector3 LastGroundedPosition { get; private set; }
	public Vector2 Limits { get; set; }
	public bool LimitsEnabled { get; set; }
	public int MaxJumpCount { get; set; }
	public bool StandingStillDisabled { get; set; }
	public bool SuperSkateModeActive { get; set; }

	public bool CanCollectSuperSkateLetters
	{
		get { return !this.SuperSkateModeActive; }
	}

	public bool DoubleJump
	{
		get { return this.jumpCount >= 2; }
	}

	public int HitPoints
	{
		get { return this.hitPoints; }
		set
		{
			this.hitPoints = value;
			if (value > 0)
			{
				this.IsDrowning = false;
			}
		}
	}

	public bool IsDead
	{
		get { return this.hitPoints <= 0; }
	}

	public bool IsGrinding
	{
		get { return this.grinding; }
	}

	public bool IsStumbling
	{
		get { return this.stumbling && this.stumbleTimer < StumbleDuration; }
	}

	public float StumblingProgress
	{
		get { return Mathf.Clamp01(this.stumbleTimer / StumbleDuration); }
	}

	public Vector3 Movement
	{
		get { return this.movement; }
		set { this.movement = value; }
	}

	public bool PowerupAllowed
	{
		get { return !this.IsDead && !this.IsResurrecting; }
	}

	// Not set to move forward, as before the run or when dead; a skater held back by a wall is not.
	public bool StandingStill
	{
		get { return !this.StandingStillDisabled && this.movement.x <= 0f; }
	}

	// How far the skater moved in the last update.
	public Vector3 Velocity
	{
		get { return this.velocity; }
	}

	// A cloud bridge carries the skater while the cloud runs or just after a flight.
	private bool OnRainbow
	{
		get { return this.rainbows.Count > 0 && (this.IsPowerUpActive(PowerupType.Cloud) || this.FlyingEndedTimer > 0f); }
	}

	public void Initialize(Game game)
	{
		this.game = game;
		this.ActivePowerups = new List<Powerup>();
		this.ActiveBoosts = new List<BoostBehaviour>();
		this.Reset(game.Settings);
	}

	public void Reset(GameSettings settings)
	{
		this.ClearPowerups();
		this.ClearBoosts();
		this.HitPoints = 1;
		this.movement = Vector3.zero;
		this.velocity = Vector3.zero;
		this.jumpCount = 0;
		this.MaxJumpCount = 2;
		this.grinding = false;
		this.stumbling = false;
		this.meters = 0f;
		this.streakMeters = 0f;
		this.rainbows.Clear();
		this.IsFlying = false;
		this.FlyingEndedTimer = 0f;
		this.GravityMultiplier = 1f;
		this.GrindingDisabled = false;
		this.IsResurrecting = false;
		this.LimitsEnabled = false;
		this.StandingStillDisabled = false;
		this.SuperSkateModeActive = false;
	}

	public void SetPosition(Vector3 position)
	{
		this._transform.position = position;
		this.LastGroundedPosition = position;
	}

	public void SwitchCharacter(Character character)
	{
		GamePlayerSkin skin = character.Definition.SkinModel;
		this.skinner.skin = skin;
		skin.transform.parent = this.skinner.transform;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localScale = Vector3.one;
		skin.gameObject.layer = this.gameObject.layer;
		skin.gameObject.SetActive(true);
	}

	public void UpdatePlayer()
	{
		float dt = Time.deltaTime;
		Vector3 before = this._transform.position;
		this.FlyingEndedTimer = Mathf.Max(0f, this.FlyingEndedTimer - dt);
		this.stumbleTimer += dt;

		for (int i = this.ActivePowerups.Count - 1; i >= 0; i--)
		{
			this.ActivePowerups[i].Update();
		}

		// A drowning skater is moved by the water itself.
		if (!this.IsDrowning)
		{
			GameSettings settings = this.game.Settings;
			this.movement.x = this.IsDead ? 0f : this.MovementSpeed();
			this.movement.y = Mathf.Max(this.movement.y - settings.Gravity * this.GravityMultiplier * dt, -settings.MaxJumpVelocity);
			// Inside a cloud bridge the skater floats up to its surface and rolls along it.
			if (this.OnRainbow && this.movement.y <= 1f)
			{
				this.movement.y = 1f;
				this.jumpCount = 0;
				this.LastGroundedPosition = before;
			}

			this.grinding = false;
			CollisionFlags flags = this.controller.Move(this.movement * dt);
			// A bounce off what was landed on (OnCollision) is not a landing.
			if ((flags & CollisionFlags.Below) != 0 && this.movement.y <= 0f)
			{
				// Landing a jump cashes in the streak: the meters skated since the last stumble.
				if (this.jumpCount > 0 && !this.IsDead && this.streakMeters >= 1f)
				{
					this.game.Session.GiveStreak(Mathf.RoundToInt(this.streakMeters), false);
					this.streakMeters = 0f;
				}
				this.movement.y = 0f;
				this.jumpCount = 0;
				this.LastGroundedPosition = this._transform.position;
			}
			else if ((flags & CollisionFlags.Above) != 0 && this.movement.y > 0f)
			{
				this.movement.y = 0f;
			}

			if (this.LimitsEnabled)
			{
				Vector3 p = this._transform.position;
				float y = Mathf.Clamp(p.y, this.Limits.x, this.Limits.y);
				if (y != p.y)
				{
					p.y = y;
					this._transform.position = p;
					this.movement.y = 0f;
				}
			}
		}

		this.velocity = this._transform.position - before;

		// A point for every meter skated.
		float skated = this.game.Session.SkateToMeters(Mathf.Max(0f, this.velocity.x));
		this.streakMeters += skated;
		this.meters += skated;
		if (this.meters >= 1f)
		{
			this.game.Session.GiveScore((int)this.meters);
			this.meters -= (int)this.meters;
		}
	}

	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Rails are the colliders named so; landing on one grinds it.
		if (hit.normal.y > 0f && !this.GrindingDisabled && !this.IsDead && hit.collider.name.Contains("Rail"))
		{
			this.grinding = true;
		}

		if (this.OnCollision != null)
		{
			this.OnCollision(this, hit);
		}
	}

	/// <summary>
	/// A jump from the ground or in the air up to MaxJumpCount jumps; a forced jump is a bounce that
	/// leaves one more jump in the air.
	/// </summary>
	public void Jump(bool force)
	{
		if (!force && (this.IsDead || this.jumpCount >= this.MaxJumpCount))
		{
			return;
		}

		GameSettings settings = this.game.Settings;
		if (force || this.jumpCount == 0)
		{
			this.movement.y = settings.JumpVelocity;
		}
		else
		{
			this.movement.y = this.jumpCount == 1 ? settings.DoubleJumpVelocity : settings.TripleJumpVelocity;
		}
		this.jumpCount = force ? 1 : this.jumpCount + 1;
		this.grinding = false;

		if (this.Jumped != null)
		{
			this.Jumped(this, this.jumpCount);
		}
	}

	public void SetMinimumVelocity(float velocity)
	{
		this.movement.y = Mathf.Max(this.movement.y, velocity);
	}

	/// <summary>
	/// Slows the skater down for a while; a second stumble before the first is over is a fall,
	/// unless forced.
	/// </summary>
	public void Stumble(bool force)
	{
		if (!force && this.IsStumbling)
		{
			this.Hit(GameSession.GameDeathType.Stumble, true);
			return;
		}
		this.stumbling = true;
		this.stumbleTimer = 0f;
		this.streakMeters = 0f;
	}

	public void ResetStumble()
	{
		this.stumbling = false;
	}

	/// <summary>
	/// A killing hit takes a hit point unless a listener takes the damage away; a hit that does not
	/// kill is a stomp from above, which bounces the skater and scores.
	/// </summary>
	public void Hit(GameSession.GameDeathType deathType, bool kill)
	{
		if (this.IsDead)
		{
			return;
		}

		if (!kill)
		{
			this.Jump(true);
			this.game.Session.GiveScore(this.game.Settings.PointsPerEnemy);
			return;
		}

		HitInfo hitInfo = new HitInfo();
		hitInfo.Damage = 1;
		if (this.OnHit != null)
		{
			this.OnHit(this, hitInfo);
		}

		this.HitPoints -= hitInfo.Damage;
		if (this.IsDead)
		{
			this.game.Session.TrySetDeathType(deathType, this._transform.position);
			this.grinding = false;
		}
	}

	public void Drown()
	{
		this.HitPoints = 0;
		this.IsDrowning = true;
		this.grinding = false;
		this.movement = Vector3.zero;
		this.game.Session.TrySetDeathType(GameSession.GameDeathType.Drowning, this._transform.position);
	}

	public void StopGrinding()
	{
		this.grinding = false;
	}

	public void EnterRainbow(int id)
	{
		this.rainbows.Add(id);
	}

	public void ExitRainbow(int id)
	{
		this.rainbows.Remove(id);
	}

	/// <summary>
	/// A power-up of a kind already running replaces it.
	/// </summary>
	public void UsePowerup(Game game, Powerup powerup)
	{
		Powerup running = this.GetActivePowerupFromType(powerup.powerupType);
		if (running != null)
		{
			running.End();
		}
		this.ActivePowerups.Add(powerup);
		powerup.Begin(game, this);
		game.Session.NotifyPowerupPickedUp(powerup.powerupType, game);
		if (powerup.pickupEvent != null)
		{
			game.Director.GameEventManager.FireEvent(powerup.pickupEvent.Value);
		}
	}

	public Powerup GetActivePowerupFromType(PowerupType type)
	{
		for (int i = 0; i < this.ActivePowerups.Count; i++)
		{
			if (this.ActivePowerups[i].powerupType == type)
			{
				return this.ActivePowerups[i];
			}
		}
		return null;
	}

	public bool IsPowerUpActive(PowerupType type)
	{
		return this.GetActivePowerupFromType(type) != null;
	}

	public void ClearPowerups()
	{
		for (int i = this.ActivePowerups.Count - 1; i >= 0; i--)
		{
			this.ActivePowerups[i].End();
		}
	}

	public void ActivateBoost(Game game, BoostBehaviour boost)
	{
		boost.transform.parent = this._transform;
		this.ActiveBoosts.Add(boost);
		boost.Begin(game, this);
	}

	public T GetActiveBoost<T>() where T : BoostBehaviour
	{
		for (int i = 0; i < this.ActiveBoosts.Count; i++)
		{
			T boost = this.ActiveBoosts[i] as T;
			if (boost != null)
			{
				return boost;
			}
		}
		return null;
	}

	public void ClearBoosts()
	{
		for (int i = 0; i < this.ActiveBoosts.Count; i++)
		{
			this.ActiveBoosts[i].End();
		}
		this.ActiveBoosts.Clear();
	}
}
