/*
 * An obstacle that, on its first contact after each game entry, plays a hit sound, makes the
 * player stumble and swaps the cone for a puff effect. GameEntered clears the flag and shows the
 * cone again.
 */
using UnityEngine;

public class TrafficCone : GameElementTraits, IEnemy {

    public Transform conePivot;
	private bool isTriggered = false;
	private Game game;
	
	private GameObject conePivotGameObject;

    private void Awake()
    {
        // Caches the pivot's GameObject, so conePivot must be assigned before Awake.
        conePivotGameObject = conePivot.gameObject;
    }

	protected override void GameEntered(Game game, int moduleIndex)
	{
        this.isTriggered = false;
		this.game = game;
		conePivotGameObject.SetActive(true);
	}
	
    void CollisionEnter(Collider collider)
    {
	    if (isTriggered) 
	    	return;
	    	
    	isTriggered = true;

		game.Director.Sounds.hitCone.Play();
		
	    game.Player.Stumble(false);
	    conePivotGameObject.SetActive(false);

		Explode();	
    }

	public void Explode()
	{
		// fx
        game.Director.ParticleEffects.enemiesPuff.Play(transform.TransformPoint(0, 0.2f, 0), true);
        
        conePivotGameObject.SetActive(false);
	}

    
}
