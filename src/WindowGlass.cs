/*
 * A breakable window that, on the first trigger contact after each game entry, plays a break
 * sound, hides the glass and enables its particle object. GameEntered restores the glass and hides
 * the particles.
 */
using UnityEngine;

public class WindowGlass : GameElementTraits {

    private Game game;
    private bool isHit;
    
    public GameObject glassPivot;
    public GameObject particleEffect;

	protected override void GameEntered(Game game, int moduleIndex)
    {
        this.game = game;
        isHit = false;
        
        glassPivot.SetActive(true);
        particleEffect.SetActive(false);

	}
    
    void PlayerHitTrigger( Collider collider )
    {
        if (isHit)
            return;
        isHit = true;
        
        game.Director.Sounds.glassBreak.Play();
        
        glassPivot.SetActive(false);
        particleEffect.SetActive(true);
    }
    
}
