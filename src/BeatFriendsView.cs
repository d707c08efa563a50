/*
 * Shows a celebration screen when the player's new score passes a friend's score. It plays a sound
 * and confetti, moves the current character's skin model under characterPivot, and animates the
 * two score rows swapping places. Initialize must run first: it caches the game and creates a
 * manual fiber that Update steps every frame. Show records the skin's parent, layer and animation,
 * sets up the rows and share buttons, and starts FlowLogic on that fiber. CloseClicked stops the
 * fiber and puts the skin back using the recorded state, and Finished reports that this has
 * happened.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class BeatFriendsView : View, IGameView
{
    public ParticleSystem confetti;
    public Transform characterPivot;
    public Instantiator2 yourScoreInstantiator;
    public Instantiator2 friendScoreInstantiator;
    public Transform startPivot;
    public Transform endPivot;

    public GameObject cellItem;
    public ParticleSystem puffParticleEffect;
    public Instantiator2 shareButton;
    public Instantiator2 everyPlayShareButton;

    private GamePlayerSkin skin;
    private Game game;
    /// <summary>
    /// Created in Initialize with FiberBucket.Manual, so it advances only when Update calls Step.
    /// Update checks for null because the field is unset until Initialize runs.
    /// </summary>
    private Fiber flowFiber;

    private AnimationDatabase.AnimationEntry idle;
    private AnimationDatabase.AnimationEntry yeah;

    /// <summary>
    /// Filled in by Show before the skin is moved, so that CloseClicked can return the skin to this
    /// parent and layer.
    /// </summary>
    private Transform oldTransform;
    private int skinLayer;

    private MainMenuScoreBoardItem yourScoreItem;
    private MainMenuScoreBoardItem friendScoreItem;

    /// <summary>
    /// The clip that was playing before Show took over the skin. CloseClicked plays it again.
    /// </summary>
    private AnimationDatabase.AnimationEntry oldPlayingAnim;
    /// <summary>
    /// Show sets this to false and the first CloseClicked sets it to true. It makes any later close
    /// click do nothing.
    /// </summary>
    private bool finished = false;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
        flowFiber = new Fiber(FiberBucket.Manual);

        // Each row is fetched once here and kept. Every later Show call reuses the same two
        // MainMenuScoreBoardItem instances.
        yourScoreInstantiator.DisableAutomaticInstanceCreation = true;
        yourScoreItem = yourScoreInstantiator.GetInstanceAs<MainMenuScoreBoardItem>();
        
        friendScoreInstantiator.DisableAutomaticInstanceCreation = true;
        friendScoreItem = friendScoreInstantiator.GetInstanceAs<MainMenuScoreBoardItem>();

        cellItem.SetActive(false);

        shareButton.DisableAutomaticInstanceCreation = true;
        shareButton.GetInstanceAs<ShareButton>().Initialize(game);

        everyPlayShareButton.DisableAutomaticInstanceCreation = true;
        everyPlayShareButton.GetInstanceAs<EveryPlayShareButton>().Initialize(game);
    }

    void Update()
    {
        if (flowFiber != null)
            flowFiber.Step();
    }

    /// <summary>
    /// friendRank is the friend's rank before the swap. For example, friendRank 3 first shows the
    /// friend at 4 and you at 5, and FlowLogic later swaps the labels to 4 and 5 the other way
    /// round.
    /// </summary>
    public void Show(CloudScore yourScore, CloudScore friendScore, int friendRank, int newScore)
    {
        finished = false;

        Character character = game.Director.UserSettings.Characters.Current;

        game.Director.Sounds.levelUp.Play();

        // Confetti animation.
        confetti.Stop();
        // Stopping, rewinding to time zero and simulating a tiny step makes the confetti start
        // from the beginning, even if an earlier Show left it running.
        confetti.time = 0.0f;
        confetti.Simulate(0.001f);
        confetti.Play();

        // Reparent the character.
        skin = character.Definition.SkinModel;
        skinLayer = skin.gameObject.layer;

        // Read before the reparenting below. Reading it later would record characterPivot instead
        // of the real parent.
        oldTransform = skin.transform.parent;
        skin = character.Definition.SkinModel;

        oldPlayingAnim = skin.animationPlayer.CurrentAnimation;

        skin.transform.parent = characterPivot;
        skin.transform.localScale = Vector3.one;
        skin.transform.localPosition = Vector3.zero;
        skin.transform.localRotation = Quaternion.identity;
        // Moves the skin onto this view's layer. The old layer was saved in skinLayer so
        // CloseClicked can put it back.
        NGUITools.SetLayer(skin.gameObject, gameObject.layer);
        skin.gameObject.SetActive(true);

        idle = skin.animationPlayer.GetAnimation("LevelUpIdle");
        yeah = skin.animationPlayer.GetAnimation("LevelUpClaim");

        // Only the idle clip plays at first. FlowLogic switches to the claim clip after 0.3
        // seconds.
        skin.animationPlayer.Play(idle, false);

        // Refresh score item instances.
        CloudUser yourCloudUser = game.Director.CloudClient.GetUserForCloudId(yourScore.UserId);
        CloudUser friendCloudUser = game.Director.CloudClient.GetUserForCloudId(friendScore.UserId);
        yourScoreItem.Initialize(game, yourCloudUser, yourScore, game.Director.FacebookClient, false);
        yourScoreItem.SetRank(friendRank + 2, true);

        friendScoreItem.Initialize(game, friendCloudUser, friendScore, game.Director.FacebookClient, false);
        // Your row starts one place below the friend's row. The halfway event in FlowLogic
        // reverses the two rank labels.
        friendScoreItem.SetRank(friendRank + 1);

        // Start fiber for the flow.
        flowFiber.Start(FlowLogic(yourScore, friendScore, friendRank, newScore));

        // The share callback captures the new score and the friend's name, score and Facebook id.
        // The post is built only when the user actually shares.
        shareButton.GetInstanceAs<ShareButton>().Refresh
        (
            1000, 
            true, 
            (SocialSharingHelper.ServiceType service, System.Action<bool> didShareCallback) => { return SocialSharingHelper.PostBeatFriendStory(game, newScore, friendCloudUser.DisplayName, friendScore.Score, friendCloudUser.FacebookId, service, didShareCallback); }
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

        // Set before the cleanup so that a repeated click returns early and does not restore the
        // skin twice.
        finished = true;
        confetti.Stop();
        // Stops FlowLogic before skin is set to null below. Otherwise the next Update step could
        // still reach skin.
        flowFiber.Terminate();

        // Returns the skin to the parent saved by Show. It resets to identity local values rather
        // than the skin's previous local position, rotation and scale.
        skin.transform.parent = oldTransform;
        skin.transform.localScale = Vector3.one;
        skin.transform.localRotation = Quaternion.identity;
        skin.transform.localPosition = Vector3.zero;

        NGUITools.SetLayer(skin.gameObject, skinLayer);
        skin.animationPlayer.Play(oldPlayingAnim, false);
        skin = null;
    }

    /// <summary>
    /// Runs on flowFiber. It waits 0.3 seconds and switches to the claim clip with idle queued
    /// after it, then waits 0.5 seconds. It then slides the two rows past each other over 1 second
    /// and finally plays the puff effect.
    /// </summary>
    private IEnumerator FlowLogic(CloudScore yourScore, CloudScore friendScore, int friendRank, int newScore)
    {
        // Wait a little before playing animation.
        yield return FiberHelper.Wait(0.3f);

        // Start animation.
        skin.animationPlayer.Play(yeah, false);
        skin.animationPlayer.Play(idle, true);

        // Wait a little before actual animation.
        yield return FiberHelper.Wait(0.5f);

        const float TIMER = 1.0f;
        // Shifts your row by -2 on z relative to the pivots, so the two rows travel at different
        // depths while they cross.
        Vector3 offset = new Vector3(0, 0, -2f);
        AnimationCurve ease = AnimationCurve.EaseInOut(0, 0, 1, 1);

        // Move whole item to the middle of the two other items.
        yield return FiberHelper.Compound
        (
            FiberAnimations.MoveTransform(yourScoreInstantiator.transform, startPivot.position + offset, endPivot.position + offset, ease, TIMER),
            FiberAnimations.MoveTransform(friendScoreInstantiator.transform, endPivot.position, startPivot.position, ease, TIMER),
            FiberAnimations.TimedEvent(TIMER * 0.5f, () =>
                {
                    // Runs at TIMER * 0.5, which is 0.5 seconds, when the rows pass each other.
                    // With friendRank 3, your label becomes 4, the friend's becomes 5, and your
                    // score label shows newScore.
                    yourScoreItem.rankLabel.text = (friendRank + 1).ToString();
                    friendScoreItem.rankLabel.text = (friendRank + 2).ToString();
                    yourScoreItem.scoreLabel.text = Language.FormatNumber(newScore);
                }
            )
        );

        // Play smoke puff effect to highlight swapping of the items.
        puffParticleEffect.Play();
    }
}
