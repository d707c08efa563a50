/*
 * A pickup placed in a level that grants a powerup when the player touches it. On game entry it
 * resets and, unless a specific powerup was loaded, picks a GUID: a pending guaranteed pickup
 * first, otherwise a random one. It then hides itself when the player has no level in that
 * powerup, or when it is a rocket and the player is flying, and shows the matching icon pivot. The
 * first trigger contact calls PickUp, which uses the powerup and starts a manual fiber that hides
 * the visuals and plays the effect. GameUpdated steps that fiber, and Load reads the stored index
 * and specific flag.
 */
using System.Collections;
using Fibers;
using UnityEngine;

[ExecuteInEditMode]
public class PowerupItem : GameElementTraits
{
	// *** MEMBERS *** //

    public ParticleSystem pickupEffect;
    public Transform pivot;

    public Pivot[] pivots;
    /// <summary>
    /// Guards PickUp so the powerup is used at most once per game entry. GameEntered resets it.
    /// </summary>
    bool isPickedup = false;
    private Fiber pickupFiber;
    private Game game;
    private bool specificPowerup = false;
    /// <summary>
    /// GUID of the powerup granted. Load sets it for specific powerups, and GameEntered chooses it
    /// otherwise.
    /// </summary>
    string powerupGUID = string.Empty;
	
	// *** PROPERTIES *** //

    public bool IsPickedUp {
        get { return isPickedup; }
    }

	[ShowInPrefab(false)]
	public string PowerupGUID
	{
		get { return powerupGUID; }
		set { powerupGUID = value; }
	}

	[ShowInPrefab(false)]
	public bool SpecificPowerup
	{
		get { return specificPowerup; }
		set { specificPowerup = value; }
	}

	// *** OVERRIDES *** //

    public override void HandleDrawGizmo()
    {
       // A fully transparent cube gives the item a pickable area in the Scene view without drawing
       // anything visible.
       Gizmos.color = new Color(0f, 0f, 0f, 0f);
       Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.001f));
    }

    public override void HandleDrawGizmoSelected()
    {
        Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
        Gizmos.DrawWireCube(transform.position + new Vector3(0, 0, 0.3f), new Vector3(0.3f, 0.3f, 0.001f));
    }

	protected override void GameEntered(Game game, int moduleIndex)
	{
        this.game = game;
        isPickedup = false;
        // Restores the pivot that PickupLogic hides.
        pivot.gameObject.SetActive(true);

	    // determine powerup to use
	    if (!SpecificPowerup)
	    {
            // check for trials guaranteed pickup
            PowerupType powerupType;
            // A pending guaranteed pickup takes precedence over a random powerup. PickUp removes
            // it once collected.
            if (game.Director.UserSettings.Powerups.TryGetGuaranteedPickup(out powerupType))
                powerupGUID = game.Powerups.GetPowerupGUIDFromType(powerupType);
            else
                powerupGUID = game.Powerups.GetRandomPowerup();
	    }

        Powerup powerup = game.Powerups.GetPowerupFromID(powerupGUID);

        // update visability
        if (!SpecificPowerup || powerup.powerupType != PowerupType.Cloud)
        {
            // These checks run for every non-specific item and for specific items other than
            // Cloud, so a specific Cloud stays visible even at level 0. A level of 0 or less hides
            // the item, and a Rocket is also hidden while the player is flying.
            if (game.Director.UserSettings.Powerups.GetPowerupLevel(powerup.powerupType) <= 0)
                gameObject.SetActive(false);
            else if (powerup.powerupType == PowerupType.Rocket && game.Player.IsFlying)
                gameObject.SetActive(false);
        }
	   
        UpdateIcon(game.Powerups);
	}

    /// <summary>
    /// Activates only the pivot whose powerupType matches the current powerup. If the GUID resolves
    /// to no powerup, every pivot is hidden.
    /// </summary>
    private void UpdateIcon(PowerupDatabase database)
    {
        Powerup powerup = database.GetPowerupFromID(powerupGUID);
        for (int i = 0; i < pivots.Length; i++)
            pivots[i].gameObject.SetActive(powerup != null && powerup.powerupType == pivots[i].powerupType);
    }

    public override void GameExited(Game game)
    {
    }

    /// <summary>
    /// Advances the pickup fiber once per game update. The field is null until the first pickup.
    /// </summary>
    public override void GameUpdated()
	{
        if (pickupFiber != null) {
            pickupFiber.Step();
        }
	}

    void OnTriggerEnter(Collider collider)
    {
        // game is set only in GameEntered, so triggers before entry are ignored.
        if (game == null)
            return;

        PickUp();	
    }

    public void PickUp()
    {
        if (isPickedup)
            return;

        isPickedup = true;

        // The manual bucket means the fiber advances only through explicit Step calls. Stepping
        // once here hides the pivot and starts the effect immediately instead of on the next
        // update.
        pickupFiber = new Fiber(PickupLogic(), FiberBucket.Manual);
        pickupFiber.Step();

        // The powerup is applied right away, independent of the one-second wait in PickupLogic.
        game.UsePowerup(powerupGUID, game.Player);

		Powerup powerup = game.Powerups.GetPowerupFromID(powerupGUID);
        // Clears any guaranteed pickup of this type, so that type is no longer forced on later
        // entries.
        game.Director.UserSettings.Powerups.RemoveGuaranteedPickup(powerup.powerupType);
    }
    
    IEnumerator PickupLogic()
    {

        pivot.gameObject.SetActive(false);

        pickupEffect.Play();

        // Keeps the fiber alive for one second after pickup. Nothing runs after the wait.
        yield return new Fiber.Wait( 1.0f );

    }

	// *** PRIVATE STRUCTS/ENUMS *** //

	[System.Serializable]
    public class Pivot
    {
        public PowerupType powerupType = PowerupType.Balloon;
        public GameObject gameObject;
    }


    public override void Load( SerializerHelper serializer )
    {
        PowerupDatabase database = PowerupDatabase.GetDatabase();
        // Values are read in sequence, so the index must be read before the specific flag.
        this.powerupGUID = database.IndexToGUID( serializer.LoadInt() );
        
        // Only a stored value of exactly 1 marks the powerup as specific.
        this.SpecificPowerup = serializer.LoadInt() == 1 ? true : false;    
    }
}
