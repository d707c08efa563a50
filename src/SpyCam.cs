using System.Collections;
using UnityEngine;
using Fibers;

/// <summary>
/// Camera enemy: landing on its top scores and bounces the player, while hitting it lower down
/// hurts the player.
/// </summary>
public class SpyCam : GameElementTraits, IEnemy
{
    private Game game;
    private bool isHit;
    private Fiber fiber;
    
	public GameObject pivot;
	
    public string upAnimation = "up";
    public string hitAnimation = "hit";
    public Animation spyCamAnimation;
    
    public Collider colliderBox;
    private GamePlayer.CollisionEventHandler collisionEventHandler;

    public ParticleSystem breakEffect;
    
    private float distanceToPlayer = 4f;

    [ShowInPrefab]
    public float DistanceToPlayer {
        get { return distanceToPlayer; }
        set { distanceToPlayer = value; }
    }

    private void Awake()
    {
        // The fiber is made once and restarted on every GameEntered.
        fiber = new Fiber(FiberBucket.Manual);
        // The delegate is stored once so that the same instance is added in GameEntered and
        // removed in GameExited.
        collisionEventHandler = HandleGamePlayerOnCollision;
    }

    public override void HandleDrawGizmoSelected()
    {
        base.HandleDrawGizmoSelected();
        
        // Sign Markers
        Vector3 pos = transform.position;
        Gizmos.color = Color.white;
        Gizmos.DrawLine(pos + new Vector3(-distanceToPlayer, -5, 0), pos + new Vector3(-distanceToPlayer, 5, 0));
    }

	protected override void GameEntered(Game game, int moduleIndex)
    {
        this.game = game;
        isHit = false;

		pivot.SetActive(true);

        // start logic
        fiber.Start(Logic());

        // register collision listener
        game.Player.OnCollision += collisionEventHandler;
        
        // enable collider box
        if (colliderBox != null)
            colliderBox.gameObject.SetActive(true);
        
        // initial pose
        spyCamAnimation.Play(upAnimation);
        // Play, Sample, then Stop snaps the model to the first frame of the up clip without
        // leaving it running.
        spyCamAnimation.Sample();
        spyCamAnimation.Stop();
	}

    public override void GameExited(Game game)
    {
        // unregister collision listener
        game.Player.OnCollision -= collisionEventHandler;
    }

	public override void GameUpdated()
	{
        if (fiber != null) 
            fiber.Step();
	}

    void OnCollision(ControllerColliderHit collision)
    {
        if (game == null)
        {
            return;
        }
        
        // Only the first collision per entry is handled.
        if (isHit)
        {
            return;
        }

        isHit = true;

        // unregister collision listener
        game.Player.OnCollision -= HandleGamePlayerOnCollision;
        
        // check if player hit the box or stand on the lens
        Vector3 playerPos = transform.InverseTransformPoint(game.Player.transform.position);

        // 20cm over lens
        // the player is considered to be in critical mode when the player is higher that the curved lens
        // but not too high above it
        bool critical = playerPos.y > 0.2f;

        // fx
        breakEffect.Play();

        spyCamAnimation.Play(hitAnimation);

        game.Director.Sounds.cameraDestroyed.Play();

        // Being more than 0.2 above the camera's origin in local space counts as landing on top:
        // this fires an event, gives score and makes the player jump.
        if (critical)
        {
            game.Director.GameEventManager.FireEvent(GameEventType.HitSpyCam);
            game.Session.GiveScore(game.settings.PointsPerEnemy);
            game.Player.Jump(true);
        }
        else // not critical
        {
            // Anything lower hurts the player; the camera only explodes if the player survives.
            game.Player.Hit(GameSession.GameDeathType.Spycam, true);

            // only if the player isn't dead 
            if (!game.Player.IsDead)
                Explode();
        }
    }

    public void Explode()
    {
        // disable the collider box
        colliderBox.gameObject.SetActive(false);
        
        pivot.SetActive(false);
        
        // fx
        game.Director.ParticleEffects.enemiesPuff.Play(transform.TransformPoint(0, 0.3f, 0), true);
    }

	// from mid air hit
    void HandleGamePlayerOnCollision(GamePlayer player, ControllerColliderHit collision)
    {
        // Player collisions with other objects also arrive here, so only hits on this collider box
        // are handled.
        if (collision.collider != colliderBox) return;
        
        OnCollision(collision);
    }

    /// <summary>
    /// Waits until the player is within distanceToPlayer on x, plays the activation sound and
    /// animation once, then idles.
    /// </summary>
    IEnumerator Logic()
    {
        // wait till the player is near enought
        while (true)
        {
            Vector3 toPlayer = ( game.Player.transform.position - transform.position);

            // start check when the camera is in front of the player
            if (Mathf.Abs(toPlayer.x) < distanceToPlayer)
                break;
            
            yield return null;
        }
        
        // fx
        game.Director.Sounds.cameraActivate.Play();

        spyCamAnimation.Play(upAnimation);

        // Keeps the fiber alive with nothing left to do.
        while (true)
        {
            yield return null;
        }
    }


    public override void Load( SerializerHelper serializer )
    {
        // Only the trigger distance is stored for this element.
        distanceToPlayer = serializer.LoadFloat();
    }
};
