/*
 * Shows a celebration screen for a new high score. Show plays a sound, restarts the confetti,
 * moves the current character's skin model under characterPivot, plays the claim clip then idle,
 * shows the score and sets up the share buttons. Initialize must run first so that game and the
 * share buttons are ready. CloseClicked returns the skin to the parent, layer and animation
 * recorded by Show, and Finished reports that close has happened. There is no fiber: the whole
 * sequence starts inside Show.
 */
using UnityEngine;

public class NewHighScoreView : View, IGameView
{
    public ParticleSystem confetti;
    public Transform characterPivot;
    public UILabel scoreLabel;
    public Instantiator2 shareButton;
    public Instantiator2 everyPlayShareButton;
    
    private GamePlayerSkin skin;
    private Game game;

    private AnimationDatabase.AnimationEntry idle;
    private AnimationDatabase.AnimationEntry yeah;

    /// <summary>
    /// Recorded by Show before the skin is moved, and used by CloseClicked to restore it.
    /// </summary>
    private Transform oldTransform;
    private int skinLayer;

    private MainMenuScoreBoardItem yourScoreItem;
    private MainMenuScoreBoardItem friendScoreItem;

    private AnimationDatabase.AnimationEntry oldPlayingAnim;
    /// <summary>
    /// Show sets this to false and the first CloseClicked sets it to true, so later clicks do
    /// nothing.
    /// </summary>
    private bool finished = false;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;

        shareButton.DisableAutomaticInstanceCreation = true;
        shareButton.GetInstanceAs<ShareButton>().Initialize(game);

        everyPlayShareButton.DisableAutomaticInstanceCreation = true;
        everyPlayShareButton.GetInstanceAs<EveryPlayShareButton>().Initialize(game);
    }
    
    public void Show(int newScore, int skateDistance)
    {
        finished = false;

        Character character = game.Director.UserSettings.Characters.Current;

        game.Director.Sounds.levelUp.Play();

        // Confetti animation.
        confetti.Stop();
        // Stopping, rewinding to time zero and simulating a tiny step makes the confetti start
        // from the beginning on every Show.
        confetti.time = 0.0f;
        confetti.Simulate(0.001f);
        confetti.Play();

        // Reparent the character.
        skin = character.Definition.SkinModel;
        skinLayer = skin.gameObject.layer;

        // Read before the reparenting below. Reading it later would record characterPivot.
        oldTransform = skin.transform.parent;
        skin = character.Definition.SkinModel;

        oldPlayingAnim = skin.animationPlayer.CurrentAnimation;

        skin.transform.parent = characterPivot;
        skin.transform.localScale = Vector3.one;
        skin.transform.localPosition = Vector3.zero;
        skin.transform.localRotation = Quaternion.identity;
        NGUITools.SetLayer(skin.gameObject, gameObject.layer);
        skin.gameObject.SetActive(true);

        idle = skin.animationPlayer.GetAnimation("LevelUpIdle");
        yeah = skin.animationPlayer.GetAnimation("LevelUpClaim");

        // The claim clip plays at once, with idle queued after it.
        skin.animationPlayer.Play(yeah, false);
        skin.animationPlayer.Play(idle, true);

        scoreLabel.text = Language.FormatNumber(newScore);

        // The share callback captures newScore and skateDistance, and builds the story only when
        // the user shares.
        shareButton.GetInstanceAs<ShareButton>().Refresh
        (
            1000, 
            true, 
            (SocialSharingHelper.ServiceType service, System.Action<bool> didShareCallback) => { return SocialSharingHelper.PostGetNewHighscoreStory(game, newScore, skateDistance, service, didShareCallback); }
        );

        everyPlayShareButton.GetInstanceAs<EveryPlayShareButton>().Refresh(
            (System.Action<bool> didShareCallback) => { return SocialSharingHelper.ShowEveryPlayReplay(game, didShareCallback); }
            );
        
        ControllerInputManager.Instance.RefreshGroups();
    }

    public bool Finished
    {
        get
        {
            return finished;
        }
    }

    // Event handlers.
    private void CloseClicked(UIEvent e)
    {
        if (finished == true)
            return;

        // Set first so that a repeated click returns early and the skin is not restored twice.
        finished = true;
        confetti.Stop();

        // Returns the skin to the saved parent with identity local values, not its previous local
        // position, rotation and scale.
        skin.transform.parent = oldTransform;
        skin.transform.localScale = Vector3.one;
        skin.transform.localRotation = Quaternion.identity;
        skin.transform.localPosition = Vector3.zero;

        NGUITools.SetLayer(skin.gameObject, skinLayer);
        skin.animationPlayer.Play(oldPlayingAnim, false);
        skin = null;
    }
}
