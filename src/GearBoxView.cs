/*
 * Plays the box-opening overlay. Show resets the per-opening flags and starts the Flow coroutine
 * on a manually stepped fiber, which Update then advances once per frame. Flow spins the closed
 * box until Clicked sets the click flag, plays the opening clip, picks a prize list by box type,
 * and hands the prize or token to AnimateShopItem. AnimateShopItem grants the reward, shows its
 * visual and waits for a second click. Callers poll Finished, which becomes true only after the
 * visuals and the loop sound have been cleaned up. The Custom* fields are read and cleared by the
 * next Custom opening.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GearBoxView : View, IGameView 
{
    public Transform gearBoxRotationPivot;
    public Animation gearBoxAnimation;
    public Animation superBoxAnimation;
    public ParticleSystem openParticleEffect;
    public Transform itemsPivot;
    public AnimationCurve itemsPopCurve;
    public UILabel tabText;
    public UILabel boxItemNameLabel;
    public ItemVisual tokenItem;
    public UISprite tokenIcon;

    /// <summary>
    /// Pairs a shop item type with the on-screen object that displays it; FindVisual matches on
    /// shopItem.
    /// </summary>
    [Serializable]
    public class ItemVisual
    {
        public GearBoxViewItem gearboxItem;
        public ShopItemType shopItem;
    }

    /// <summary>
    /// FindVisual searches this array in order, so the first entry for a type wins; tokenItem is
    /// kept apart from it.
    /// </summary>
    public ItemVisual[] visuals;

    public enum BoxType
    {        
        GearBox,
        RankUpGearBox,
        SuperBox,
        Custom,
    }

    /// <summary>
    /// Token count credited by the next token reward; it is reset to 1 after each use, so a larger
    /// custom amount applies to one opening only.
    /// </summary>
    [NonSerialized]
    public int CustomTokenAmount = 1;

    /// <summary>
    /// Prize list for the next Custom opening; Flow takes it and sets the field to null, so each
    /// list serves one opening.
    /// </summary>
    [NonSerialized]
    public List<ShopItem> CustomBoxList;

    /// <summary>
    /// Token granted by the next Custom opening, also cleared as soon as Flow reads it.
    /// </summary>
    [NonSerialized]
    public TokenDefinition CustomTokenToGive;

    /// <summary>
    /// Created with the Manual bucket, so it only advances when Show or Update calls Step.
    /// </summary>
    private Fibers.Fiber flowFiber;
    private Configuration config;
    private Game game;
    private AudioSource loopSound;

    /// <summary>
    /// Clip name played on both box models.
    /// </summary>
    private static string AnimName = "Take 001";

    /// <summary>
    /// Set when AnimateShopItem credits a token; Flow then calls CheckForPrizes after the view has
    /// finished.
    /// </summary>
    private bool wasTokenGiven;
    public bool WasTokenGiven
    {
        get
        {
            return this.wasTokenGiven;
        }
    }
    
    /// <summary>
    /// Must run before Show, since Show and Flow use the fiber, config and game set here.
    /// </summary>
    public void Initialize (GameMenu gameMenu) 
    {
        this.config = gameMenu.Game.Director.ConfigurationManager.Config;
        this.game = gameMenu.Game;
        this.flowFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
    }

    /// <summary>
    /// Resetting the flags before starting the fiber keeps a stale click or Finished value from an
    /// earlier opening from skipping steps. The immediate Step runs the setup part of Flow this
    /// frame instead of waiting for the next Update.
    /// </summary>
    public void Show(BoxType boxType, BoardDefinition boardToGive = null)
    {
        this.finished = false;
        this.clicked = false;
        this.wasTokenGiven = false;

        this.flowFiber.Start(Flow(boxType, boardToGive));
        this.flowFiber.Step();
    }
    
    private bool finished;

    public bool Finished
    {
        get
        {
            return this.finished;
        }
    }
    
    /// <summary>
    /// This single flag is consumed twice per opening: first to open the box, then to dismiss the
    /// prize.
    /// </summary>
    void Clicked (UIEvent e) 
    {
        this.clicked = true;
    }

    void Update()
    {
        if (this.flowFiber != null)
        {
            this.flowFiber.Step();
        }
    }

    private bool clicked;

    /// <summary>
    /// Runs on flowFiber, so each yield return null waits one Update step.
    /// </summary>
    IEnumerator Flow(BoxType boxType, BoardDefinition boardToGive)
    {
        // Currency notifications stay suppressed until the flow reaches its end.
        this.game.DisableCurrecyNotification = true;

        this.boxItemNameLabel.text = string.Empty;

        this.gearBoxAnimation.gameObject.SetActive(boxType != BoxType.SuperBox);
        this.superBoxAnimation.gameObject.SetActive(boxType == BoxType.SuperBox);

        ShowVisual(null);
        CleanUp();

        this.tabText.gameObject.SetActive(true);

        if (ControllerInputManager.Instance.IsJoystickPresent)
        {
            this.tabText.text = NGUILocalization.Get("GEARBOX_PRESS_A");
        }
        else
        {
            this.tabText.text = NGUILocalization.Get("GEARBOX_TAP_TO_OPEN");
        }

        this.loopSound = this.game.Director.Sounds.openGearLoop.Play();
        
        // Play, Sample and Stop pose the model at the clip's first frame without running it, so
        // the box appears closed while it spins.
        if (boxType != BoxType.SuperBox)
        {
            gearBoxAnimation.Play(AnimName);
            gearBoxAnimation.Sample();
            gearBoxAnimation.Stop();
        }
        else
        {
            superBoxAnimation.Play(AnimName);
            superBoxAnimation.Sample();
            superBoxAnimation.Stop();
        }
        
        float time = 0;
        // Spins the box at 50 degrees per second about the vertical axis; after 2 seconds it has
        // turned 100 degrees. Clearing the flag afterwards lets the same flag be reused for
        // dismissing the prize.
        while (!this.clicked)
        {
            this.gearBoxRotationPivot.transform.localRotation = Quaternion.Euler(0, time * 50, 0);
            time += Time.deltaTime;
            yield return null;
        }
        this.clicked = false;

        this.tabText.gameObject.SetActive(false);
        
        // Eases the spin back to the identity rotation over a quarter second before the lid opens.
        yield return FiberAnimations.RotateTransform(this.gearBoxRotationPivot, this.gearBoxRotationPivot.localRotation, Quaternion.identity, AnimationCurve.EaseInOut(0f,0,1,1), 0.25f);

        this.game.Director.Sounds.openGearBox.Play();

        if (boxType != BoxType.SuperBox)
        {
            gearBoxAnimation.Play(AnimName);
        }
        else
        {
            superBoxAnimation.Play(AnimName);
        }
        
        // Gives the opening clip 1.3 seconds before the particles and the prize appear.
        yield return FiberHelper.Wait(1.3f);
        
        this.openParticleEffect.Play();

        List<ShopItem> items = null;
        TokenDefinition tokenToGive = null;

        switch (boxType)
        {
            case BoxType.RankUpGearBox:
                items = this.config.RankUpItems;
                break;
            
            case BoxType.SuperBox:
                items = this.config.SuperBoxItems;
                break;
            
            // Custom openings consume the pending list and token, so a later Custom opening
            // without new values gets neither.
            case BoxType.Custom:
                items = CustomBoxList;
                CustomBoxList = null;
                tokenToGive = CustomTokenToGive;
                CustomTokenToGive = null;
                break;

            // Plain gear boxes may also carry a random token. When one is found, AnimateShopItem
            // shows and credits the token, and a drawn item other than a skateboard is not
            // purchased.
            default:
                items = this.config.GearBoxItems;
                tokenToGive = this.game.Director.UserSettings.Tokens.FindRandomGearboxToken();
                break;
        }
        
        // A null list yields no prize; with no prize and no token, the prize step is skipped
        // entirely.
        ShopItem prize = items == null ? null : this.config.GetRandomShopItemFromList(UnityEngine.Random.value, items);
        
        if (prize != null || tokenToGive != null)
        {
            yield return AnimateShopItem(prize, boardToGive, tokenToGive);
        }
        else
        {
            this.clicked = true;
        }
        
        // Visuals are hidden and the loop sound destroyed before Finished is raised; notifications
        // and token prizes are handled after that.
        this.gearBoxAnimation.gameObject.SetActive(false);
        this.superBoxAnimation.gameObject.SetActive(false);

        ShowVisual(null);
        CleanUp();

        this.finished = true;

        this.game.DisableCurrecyNotification = false;

        if (this.wasTokenGiven)
        {
            this.game.Director.UserSettings.Tokens.CheckForPrizes(game);
        }
    }
    
    /// <summary>
    /// Returns the first visual whose type equals the item's type, or null when none matches.
    /// </summary>
    ItemVisual FindVisual(ShopItem item)
    {
        for (int i = 0; i < this.visuals.Length; i++)
        {
            ItemVisual visual = this.visuals[i];

            if (visual.shopItem == item.Type)
            {
                return visual;
            }
        }

        return null;
    }

    /// <summary>
    /// Passing null hides every item visual and the token visual.
    /// </summary>
    void ShowVisual(ItemVisual visual)
    {
        for(int i = 0; i < this.visuals.Length; i++)
        {
            ItemVisual item = this.visuals[i];

            item.gearboxItem.gameObject.SetActive(item == visual);
        }

        this.tokenItem.gearboxItem.gameObject.SetActive(this.tokenItem == visual);
    }

    /// <summary>
    /// Also destroys the looping open sound and clears the reference, so a second call leaves the
    /// sound alone.
    /// </summary>
    void CleanUp()
    {
        for (int i = 0; i < this.visuals.Length; i++)
        {
            ItemVisual visual = this.visuals[i];
            
            visual.gearboxItem.CleanUp();
        }

        if (this.loopSound != null)
        {
            GameObject.Destroy(this.loopSound.gameObject);
            this.loopSound = null;
        }
    }

    /// <summary>
    /// Grants the reward, shows its visual with a pop-in, and pulses it until the player clicks.
    /// </summary>
    IEnumerator AnimateShopItem(ShopItem item, BoardDefinition boardToGive, TokenDefinition tokenToGive)
    {
        Board currentBoard = null;
        
        // Skateboards are granted before the visual is picked because the board result can change
        // which item is shown.
        if (item != null && item.Type == ShopItemType.Skateboard)
        {
            Board oldBoard = this.game.Director.UserSettings.Boards.Current;
            
            // Without a given board, the purchase picks a board at random. If Current is unchanged
            // afterwards, no new board was added, and a replacement prize is drawn from
            // SuperBoxNoBoardsLeftItems.
            if (boardToGive == null)
            {
                item.PurchaseSucceded(this.game);
                currentBoard = this.game.Director.UserSettings.Boards.Current;
            }
            else
            {
                Board board = this.game.Director.UserSettings.Boards.GetEntityFromDefinition(boardToGive);
                
                // A given board is created, made current and reported as bought only when the
                // player does not own it yet; an owned board is just displayed.
                if (board == null)
                {
                    board = this.game.Director.UserSettings.Boards.Create(boardToGive);
                    this.game.Director.UserSettings.Boards.Current = board;
                    this.game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
                }
                
                currentBoard = board;
            }

            if (currentBoard == oldBoard && boardToGive == null)
            {
                item = this.config.GetRandomShopItemFromList(UnityEngine.Random.value, this.config.SuperBoxNoBoardsLeftItems);
            }
        }

        // Token rewards always use tokenItem; otherwise the visual is looked up by item type.
        ItemVisual visual = tokenToGive == null ? FindVisual(item) : this.tokenItem;

        // With no matching visual, the method ends before anything else is granted, so an item
        // other than a skateboard that has no visual is not awarded.
        if (visual == null)
        {
            yield break;
        }

        ShowVisual(visual);

        visual.gearboxItem.transform.localPosition = new Vector3(0,0,0);

        if (tokenToGive == null)
        {
            this.boxItemNameLabel.text = item.GetBoxName(item.Amount > 1);
            // Skateboards were already granted above, so only other items are purchased here.
            if (item.Type != ShopItemType.Skateboard)
            {
                item.PurchaseSucceded(this.game);
            }
            visual.gearboxItem.UpdateUI(item.Amount);
        }
        else
        {
            this.wasTokenGiven = true;
            this.boxItemNameLabel.text = string.Empty;
            this.tokenIcon.spriteName = tokenToGive.Icon;
            this.tokenIcon.MakePixelPerfect();
            // The token count shown and credited is CustomTokenAmount, which is reset to 1 just
            // after.
            visual.gearboxItem.UpdateUI(this.CustomTokenAmount);
            this.game.Director.UserSettings.Tokens.IncrementToken(tokenToGive.ID, this.CustomTokenAmount);

            this.CustomTokenAmount = 1;
        }

        visual.gearboxItem.UpdateBoard(currentBoard);

        // Pops the items in from zero to full scale over 0.4 seconds along itemsPopCurve.
        yield return FiberAnimations.ScaleTransform(this.itemsPivot, Vector3.zero, Vector3.one, this.itemsPopCurve, 0.4f);

        float time = 0;
        // Pulses the scale between 0.9 and 1.1 with a sine wave: at sin 1 the lerp factor is 1,
        // giving 1.1, and at sin -1 it is 0, giving 0.9. One cycle takes about 6.28 seconds.
        while (!this.clicked)
        {
            time += Time.deltaTime;
            this.itemsPivot.transform.localScale = Vector3.one * Mathf.Lerp(0.9f, 1.1f, 0.5f + (Mathf.Sin(time) * 0.5f));
            yield return null;
        }
        this.clicked = false;
    }
}
