/*
 * Toggles the cloud visual, its mesh and its particles on each game update. The cloud is shown
 * while the player has a Cloud powerup or the flying-ended timer is still positive. The mesh
 * blinks during the powerup's final two seconds. Colliders entering or leaving are forwarded to
 * the player's rainbow tracking by instance ID.
 */
using UnityEngine;

public class CloudBridge : GameElementTraits
{
	public GameObject pivot;
	public MeshRenderer blinkableMesh;
	public ParticleSystem particleSystem;

	Game game;

	float elapsed;

	protected override void GameEntered(Game game, int moduleIndex)
	{
		this.game = game;
		CheckForChange();
	}

	public override void GameExited(Game game)
	{
		// Particles are stopped on exit because CheckForChange no longer runs after that.
		particleSystem.Stop();
	}

	public override void GameUpdated()
	{
		CheckForChange();
	}

	void CheckForChange()
	{
		Powerup cloudPowerup = game.Player.GetActivePowerupFromType(PowerupType.Cloud);

		bool isActive = cloudPowerup != null || game.Player.FlyingEndedTimer > 0f;

		if(cloudPowerup != null)
		{
			Cloud cloud = (Cloud)cloudPowerup;

			// Breakdown with 2 seconds left of cloud
			if(cloud.TimeLeft < 2f)
			{
				// The argument TimeLeft·2π·5 gives five blink cycles per second. The mesh is
				// visible while the sine is above -0.5, which is two thirds of each 0.2-second
				// cycle.
				blinkableMesh.enabled = Mathf.Sin(cloud.TimeLeft *  Mathf.PI * 2 * 5) > -0.5f;
			}else
			{
				blinkableMesh.enabled = isActive;
			}
		}else
		{
			blinkableMesh.enabled = isActive;
		}

		
		pivot.SetActive(isActive);

		// Play and Stop are called only when the state changes, not on every update.
		if(isActive && !particleSystem.isPlaying)
		{
			particleSystem.Play();
		}else
		if(!isActive && particleSystem.isPlaying)
		{
			particleSystem.Stop();
		}
	}
	
	void Enter(Collider collider)
	{
		// Collisions before GameEntered has stored the game, or while there is no player, are
		// ignored.
		if (game == null)
			return;
		
		if (game.Player == null)
			return;
		
		game.Player.EnterRainbow(collider.GetInstanceID());
	}
	
	void Exit(Collider collider)
	{
		if (game == null)
			return;
		
		if (game.Player == null)
			return;
		
		game.Player.ExitRainbow(collider.GetInstanceID());
	}
}
