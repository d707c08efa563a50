/*
 * A collectible that shows either the next Super Skate letter or, when the token system says a
 * token should spawn at the current distance, a token. GameEntered picks the mode. Token mode
 * marks the token as spawned and shows its icon. Letter mode subscribes to the session's
 * LetterIndexChanged so the label and visibility stay current. The first valid trigger contact
 * collects the letter, or picks up the token and shows a notification. It then runs a manual
 * fiber, stepped from GameUpdated, that hides the visuals and plays the effect.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class SuperSkateLetter : GameElementTraits
{
    public ParticleSystem pickupEffect;
    public Transform pivot;
    public UILabel letterLabel;

    public GameObject tokenPivot;
    public UISprite tokenIcon;

    private bool isPickedup = false;
    private Fiber pickupFiber;
    private Game game;
    /// <summary>
    /// Chosen on each game entry. It decides which pivot is shown, what pickup does, and whether
    /// the event subscription exists.
    /// </summary>
    private bool isTokenActive;
    private TokenDefinition currentToken;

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
        
        // spawn token?
        isTokenActive = game.Director.UserSettings.Tokens.ShouldTokenSpawn(game.Session.SkateDistanceDisplayValue);
        // When the check passes, token mode replaces the letter for this entry. The check uses the
        // session's displayed skate distance.
        if (isTokenActive)
        {
            currentToken = game.Director.UserSettings.Tokens.TokenThisRun;
            
            pivot.gameObject.SetActive(false);
            tokenPivot.SetActive(true);
            
            // make sprite pixel perfect
            tokenIcon.spriteName = currentToken.Icon;
            // Must follow the spriteName change so the sprite takes the new icon's native size.
            tokenIcon.MakePixelPerfect();

            // The token is recorded when it spawns, not when it is picked up.
            game.Director.UserSettings.Tokens.MarkTokenAsSpawned();
        }
        else
        {
            pivot.gameObject.SetActive(true);
            tokenPivot.SetActive(false);

            if (game.Session != null)
            {
                // Subscribing and then calling the handler once syncs the label and visibility
                // with the current letter index immediately.
                game.Session.SuperSkate.LetterIndexChanged += LetterIndexChanged;
                LetterIndexChanged(game.Session.SuperSkate);
            }

            currentToken = null;
        }
	}

    public override void GameExited(Game game)
    {
        // Only letter mode subscribed, so only letter mode unsubscribes.
        if (!isTokenActive && game.Session != null)
        {
            this.game.Session.SuperSkate.LetterIndexChanged -= LetterIndexChanged;
        }
    }

	public override void GameUpdated()
	{
        if (pickupFiber != null) {
            pickupFiber.Step();
        }
	}

    void OnTriggerEnter(Collider collider)
    {
        if (game == null)
            return;

        // Pickups are ignored while the player is resurrecting or dead.
        if (game.Player.IsResurrecting)
            return;

        if (game.Player.IsDead)
            return;

        // Letters require CanCollectSuperSkateLetters, while tokens can be collected regardless.
        if (!game.Player.CanCollectSuperSkateLetters && !isTokenActive)
            return;

        if (isPickedup)
            return;

        // Set before any side effects so repeated trigger contacts collect only once.
        isPickedup = true;

        game.Director.Sounds.superSkateLetterPickup.Play();
        
        if (!isTokenActive)
        {
            // Unsubscribing before CollectLetter stops this item from reacting to any later letter
            // index change, including one raised during collection.
            game.Session.SuperSkate.LetterIndexChanged -= LetterIndexChanged;
            game.Session.SuperSkate.CollectLetter();
        }
        else
        {
            game.Director.UserSettings.Tokens.PickupToken();

            // The text is the token's level over its Amount, for example "3/5". It is shown for 3
            // seconds with the token icon.
            game.GameMenu.Notification.ShowView<NotificationView>().ShowNotification(
                string.Format("{0}/{1}", 
                game.Director.UserSettings.Tokens.GetTokenLevel(currentToken.ID),
                currentToken.Amount),
                null,
                NotificationView.MessageType.Token,
                3f,
                currentToken.Icon
            );
        }
        
        // The manual fiber advances only through Step. Stepping once here hides the visuals and
        // plays the effect immediately.
        pickupFiber = new Fiber(PickupLogic(), FiberBucket.Manual);
        pickupFiber.Step();
    }
    
    IEnumerator PickupLogic()
    {
        // Hides whichever pivot the current mode showed.
        if (!isTokenActive)
            pivot.gameObject.SetActive(false);
        else
            tokenPivot.SetActive(false);

        pickupEffect.Play();

        yield return new Fiber.Wait( 1.0f );
    }
    
    private void LetterIndexChanged(GameSessionSuperSkate superSkate)
    {
        // Hides the whole item once all letters are collected. Otherwise it shows the item with
        // the next letter.
        gameObject.SetActive(!superSkate.AllLettersCollected);
        letterLabel.text = superSkate.NextLetter;
        letterLabel.ForceUpdate();
    }

    
}
