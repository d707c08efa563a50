/*
 * Shows one boost as a button. Initialize binds it to the user's stored boost, creating one with
 * zero amount if none exists, and reads the boost's shop item for title, icon and price; UpdateUI
 * then draws the state. A click with zero stock starts the purchase coroutine Buy on the fiber
 * pool, and a click with stock activates the boost. isBuying blocks further clicks while a
 * purchase is pending, and OnPurchased fires once it finishes. Activation is one-way, because
 * UpdateUI disables the GenericButton once the boost is active.
 */
using Fibers;
using System.Collections;
using UnityEngine;
using System;

public class BoostMenuButton : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel amountLabel;
    
    public UISprite controllerButtonIndicator;
    public GameObject activated;
    public GameObject deactivatedNothing;
    public UISprite icon;
    private BoostDefinition boostDefinition;
    public AnimationCurve ReceivedForFreeBounce;
    private Game game;
    private Boost boost;
    public GameObject coinIcon;
    public GameObject bucksIcon;
    public UILabel coinPrice;
    public UILabel bucksPrice;

    private ShopItem shopItem;
    
    private GenericButton button;

    //Is the buy button disabled?
    private bool isBuying;

    public Action OnPurchased;
    
    public BoostDefinition BoostDefinition { get { return this.boostDefinition; } }
    public Boost Boost { get { return this.boost; } }

    public void Initialize(Game game, BoostDefinition boostDefinition, int index)
    {
        this.boostDefinition = boostDefinition;
        this.game = game;
        // Looks up the boost the user already owns for this definition; null means none has been
        // created yet.
        boost = game.Director.UserSettings.Boosts.GetEntityFromDefinition(boostDefinition);
        if (boost == null)
        {
            boost = game.Director.UserSettings.Boosts.Create(boostDefinition);
            //Set to 0, Create automatically sets this to 1
            boost.Amount = 0;
        }

        // shopItem is dereferenced right after this, so the lookup must succeed for Initialize to
        // complete.
        shopItem = game.Director.ConfigurationManager.Config.FindShopItem(boost.Definition.shopItemType);

        nameLabel.text = NGUILocalization.Get(shopItem.Title);
        icon.spriteName = shopItem.Icon;
        
        icon.MarkAsChanged();
        icon.ForceUpdate();
        
        // Both icons can show when both prices are positive, but only the diamond price label is
        // filled in that case.
        bucksIcon.SetActive(shopItem.DiamondPrice > 0);
        coinIcon.SetActive(shopItem.CoinPrice > 0);

        if (shopItem.DiamondPrice > 0)
        {
            bucksPrice.text = shopItem.GetFormattedPrice();
            bucksPrice.MarkAsChanged();
            bucksPrice.ForceUpdate();
        }
        else
        {
            coinPrice.text = shopItem.GetFormattedPrice();
            coinPrice.MarkAsChanged();
            coinPrice.ForceUpdate();
        }
        
        //Controller
        controllerButtonIndicator.gameObject.SetActive(ControllerInputManager.Instance.IsJoystickPresent);
        // Turns the controller indicator a further -90 degrees per slot, so index 0 stays upright
        // and index 2 is turned -180.
        controllerButtonIndicator.transform.Rotate(new Vector3(0,0,-90 * index));
        
        // Left null when the object has no GenericButton; UpdateUI checks for that before touching
        // it.
        button = GetComponent<GenericButton>();
        
        UpdateUI();
    }
    
    private void Clicked(UIEvent e)
    {
        if (isBuying)
            return;
        
        // Zero stock means the click buys. Any stock means the click activates, and a boost that
        // is already active ignores the click.
        if (boost.Amount == 0)
        {
            if (shopItem == null)
                return;
            
            FiberCtrl.Pool.Run(Buy(shopItem));

        } else
        {
            if (boost.IsActivated)
                return;
            
            
            boost.IsActivated = true;
            
            UpdateUI();
        }
        
    }

    private IEnumerator Buy(ShopItem shopItem)
    {
        isBuying = true;
        
        // isBuying stays true for the whole purchase, so clicks made while the purchase is pending
        // return early.
        yield return shopItem.Purchase(game);
        
        isBuying = false;
        
        // Refreshing here activates the boost right away if the purchase raised its amount,
        // without a second click.
        UpdateUI();

        if (OnPurchased != null)
            OnPurchased();
    }

    public void UpdateUI()
    {
        if (shopItem == null)
            return;
        
        // Any positive amount forces activation, so an owned boost always shows as active.
        if (boost.Amount > 0)
            boost.IsActivated = true;

        activated.SetActive(boost != null && boost.IsActivated);
        
        // The empty-state object shows only when the boost is inactive and has no stock.
        deactivatedNothing.SetActive(boost != null && boost.IsActivated == false && boost.Amount == 0);
        
        
        amountLabel.text = boost.Amount.ToString();
        amountLabel.MarkAsChanged();
        amountLabel.ForceUpdate();
        
        // Skipped when Initialize found no GenericButton.
        if(button != null)
            //Disable button, so that we cannot deactivate boost, once activate, cannot unactivate!
           button.enabled = activated.activeSelf == false;
        

    }

    public IEnumerator AnimateReceivedForFree()
    {
        // Pops the button in, scaling it from zero to its current scale over 0.4 seconds along the
        // bounce curve.
        yield return FiberAnimations.ScaleTransform(this.transform, Vector3.zero, this.transform.localScale,
            ReceivedForFreeBounce, 0.4f);
    }
}
