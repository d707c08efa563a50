/*
 * An enemy that reacts when the player comes within DistanceToPlayer on x, and fires JumpOverSwat
 * once the player is more than 0.5 units past it. GameEntered resets it, creates a manual fiber
 * running Logic, subscribes to the player's collision event and enables the collider box. The
 * first contact with that box plays the hit animation, effect and sound, fires HitSwat and hits
 * the player. GameUpdated steps the fiber, and GameExited unsubscribes.
 */
using System.Collections;
using UnityEngine;

public class Swat : GameElementTraits, IEnemy
{
    private Game game;
    /// <summary>
    /// Set on the first collision so the hit logic runs once per game entry.
    /// </summary>
    private bool isHit;
    private Fibers.Fiber fiber;
    
    public GameObject pivot;
    
    public string idleAnimation = "idle";
    public string reactionAnimation = "reaction";
    public string idleReactionAnimation = "idleReaction";
    public string hitAnimation = "hit";
    public string hitIdleAnimation = "hitIdle";

    public Animation swatAnimations;
    
    public Collider colliderBox;
    
    public ParticleSystem hitEffect;

    /// <summary>
    /// Horizontal trigger distance. It defaults to 4, Load overwrites it, and DistanceToPlayer
    /// exposes it for editing.
    /// </summary>
    private float distanceToPlayer = 4f;

	[ShowInPrefab]
    public float DistanceToPlayer {
        get { return distanceToPlayer; }
        set { distanceToPlayer = value; }
    }
    
    public override void HandleDrawGizmoSelected()
    {
        base.HandleDrawGizmoSelected();
        
        // Sign Markers
        Vector3 pos = transform.position;
        Gizmos.color = Color.white;
        // Draws a 10-unit vertical line at the trigger distance on the lower-x side of the swat.
        Gizmos.DrawLine(pos + new Vector3(-distanceToPlayer, -5, 0), pos + new Vector3(-distanceToPlayer, 5, 0));
    }

	protected override void GameEntered(Game game, int moduleIndex)
    {
        this.game = game;
        isHit = false;

		// Reverses Explode, which hides the pivot.
		pivot.SetActive(true);

        //start logic
        fiber = new Fibers.Fiber( Logic(), Fibers.FiberBucket.Manual );
        
        // register collision listener
        game.Player.OnCollision += HandleGamePlayerOnCollision;
        
        // enable collider
        colliderBox.gameObject.SetActive(true);
        
        // Holds the idle pose until Logic plays the reaction.
        swatAnimations.Play(idleAnimation);
	}

    public override void GameExited(Game game) {
        // unregister collision listener
        game.Player.OnCollision -= HandleGamePlayerOnCollision;
    }

    /// <summary>
    /// The fiber is created in GameEntered, so each game update advances Logic once.
    /// </summary>
    public override void GameUpdated()
    {
        if (fiber != null)
            fiber.Step();
    }

    void OnCollision(ControllerColliderHit collision)
    {
        if (game == null)
            return;
            
        if (isHit)
            return;

        // Set before the unsubscribe and effects so a second collision in the same entry is
        // ignored.
        isHit = true;
        
        // unregister collision listener
        game.Player.OnCollision -= HandleGamePlayerOnCollision;
        
        // play animation
        swatAnimations.Play(hitAnimation);
        // The hit idle animation is queued to play after the hit animation finishes.
        swatAnimations.PlayQueued(hitIdleAnimation);
        
        hitEffect.Play();
        
		// SFX: SWAT taken down
		game.Director.Sounds.swatDown.Play();
        
        // check if player hit the box or stand on the lens
        Vector3 playerPos = transform.InverseTransformPoint(game.Player.transform.position);

        // 20cm
        bool critical = playerPos.y > 0.2f;
        // HitSwat fires on every hit, whether or not it is critical.
        game.Director.GameEventManager.FireEvent( GameEventType.HitSwat );

        
        // Both paths call Hit with the Spycam death type, and only the second argument differs. A
        // player 0.3 above the swat in its local space is critical and passes false. At 0.2 or
        // lower, the player passes true.
        if (critical) 
        //Critical Path
        {
                game.Player.Hit(GameSession.GameDeathType.Spycam, false);        
        }
    	else 
        //No Critical
    	{
                game.Player.Hit(GameSession.GameDeathType.Spycam, true);
        }
        
    }

    public void Explode()
    {
        // disable the collider box
        colliderBox.gameObject.SetActive(false);
        
        pivot.SetActive(false);
        
        // fx
        game.Director.ParticleEffects.enemiesPuff.Play(transform.position, true);
    }

    /// <summary>
    /// The player's collision event reports every contact, and only contacts with this swat's own
    /// collider box are handled.
    /// </summary>
    void HandleGamePlayerOnCollision(GamePlayer player, ControllerColliderHit collision)
    {
        if (collision.collider != colliderBox) return;
        
        OnCollision(collision);
    }

    IEnumerator Logic()
    {
        // wait till the player is near enought
        while (true)
        {
            // Only the x difference matters, so height is ignored and either side triggers it.
            // With distance 4, a player 3.9 units away on x triggers the reaction.
            Vector3 toPlayer = ( game.Player.transform.position - transform.position);
            
            // start check when the camera is in front of the player
            if (Mathf.Abs(toPlayer.x) < distanceToPlayer)
                break;
            
            yield return null;
        }
        
        // play animation        
        swatAnimations.Play(reactionAnimation);
        // The idle reaction loop is queued after the one-shot reaction.
        swatAnimations.PlayQueued(idleReactionAnimation);

        // wait till the player is just below the swat
        while (true)
        {
            Vector3 toPlayer = ( game.Player.transform.position - transform.position);
            
            // Breaks once the player is more than 0.5 units past the swat in +x. Unlike the first
            // loop, this check is one-sided.
            if (toPlayer.x > 0.5f)
                break;
            
            yield return null;
        }

        // Fired once per entry, because a hit does not stop the fiber.
        game.Director.GameEventManager.FireEvent( GameEventType.JumpOverSwat );
        
        // Idles so the fiber stays alive with nothing more to do.
        while (true)
        {
            yield return null;
        }
        
    }


    public override void Load( SerializerHelper serializer )
    {
        // Reads the trigger distance stored for this placement.
        distanceToPlayer = serializer.LoadFloat();
    }
}
