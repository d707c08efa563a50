using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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

	public List<BoostBehaviour> ActiveBoosts { get { throw new NotImplementedException(); } }
	public List<Powerup> ActivePowerups { get { throw new NotImplementedException(); } }
	public bool CanCollectSuperSkateLetters { get { throw new NotImplementedException(); } }
	public bool DoubleJump { get { throw new NotImplementedException(); } }
	public float FlyingEndedTimer { get { throw new NotImplementedException(); } }
	public float GravityMultiplier { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public bool GrindingDisabled { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int HitPoints { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public bool IsDead { get { throw new NotImplementedException(); } }
	public bool IsDrowning { get { throw new NotImplementedException(); } }
	public bool IsFlying { get { throw new NotImplementedException(); } }
	public bool IsGrinding { get { throw new NotImplementedException(); } }
	public bool IsStumbling { get { throw new NotImplementedException(); } }
	public bool IsResurrecting { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public Vector3 LastGroundedPosition { get { throw new NotImplementedException(); } }
	public Vector2 Limits { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public bool LimitsEnabled { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int MaxJumpCount { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public Vector3 Movement { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public bool PowerupAllowed { get { throw new NotImplementedException(); } }
	public bool StandingStill { get { throw new NotImplementedException(); } }
	public bool StandingStillDisabled { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public float StumblingProgress { get { throw new NotImplementedException(); } }
	public bool SuperSkateModeActive { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public Vector3 Velocity { get { throw new NotImplementedException(); } }

	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void Reset(GameSettings settings) { throw new NotImplementedException(); }
	public void SetPosition(Vector3 position) { throw new NotImplementedException(); }
	public void SwitchCharacter(Character character) { throw new NotImplementedException(); }
	public void UpdatePlayer() { throw new NotImplementedException(); }
	public void Jump(bool force) { throw new NotImplementedException(); }
	public void SetMinimumVelocity(float velocity) { throw new NotImplementedException(); }
	public void Stumble(bool force) { throw new NotImplementedException(); }
	public void ResetStumble() { throw new NotImplementedException(); }
	public void Hit(GameSession.GameDeathType deathType, bool kill) { throw new NotImplementedException(); }
	public void Drown() { throw new NotImplementedException(); }
	public void StopGrinding() { throw new NotImplementedException(); }
	public void EnterRainbow(int id) { throw new NotImplementedException(); }
	public void ExitRainbow(int id) { throw new NotImplementedException(); }
	public void UsePowerup(Game game, Powerup powerup) { throw new NotImplementedException(); }
	public Powerup GetActivePowerupFromType(PowerupType type) { throw new NotImplementedException(); }
	public bool IsPowerUpActive(PowerupType type) { throw new NotImplementedException(); }
	public void ClearPowerups() { throw new NotImplementedException(); }
	public void ActivateBoost(Game game, BoostBehaviour boost) { throw new NotImplementedException(); }
	public T GetActiveBoost<T>() where T : BoostBehaviour { throw new NotImplementedException(); }
	public void ClearBoosts() { throw new NotImplementedException(); }
}
