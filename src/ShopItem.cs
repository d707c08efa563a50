/*
 * Describes one purchasable shop entry loaded from JSON and carries its whole purchase path.
 * Purchase pauses the game and runs TryPurchase, which tries free, in-app, coin and diamond
 * payment in that order and calls PurchaseSucceded on success. PurchaseSucceded applies the effect
 * for the item's Type and, for most types, records LastShopItemPurchased and raises
 * ShopItemTypePurchased. Powerup upgrades are priced per level: GetActualCoinPrice covers coin
 * pricing and DiamondPrice covers gate-locked upgrades. Box items open one GearBoxView per unit of
 * Amount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ShopItem
{
    public static Color SaleBackgroundColor = new Color(251f / 255f, 235f / 255f, 174f / 255f);
    /// <summary>
    /// Raised with the item's type after a purchase effect is applied. Link items never raise it,
    /// and daily-video items raise it only when the video reports success.
    /// </summary>
    public static event Action<ShopItemType> ShopItemTypePurchased;
    /// <summary>
    /// Set just before ShopItemTypePurchased is raised.
    /// </summary>
    public static ShopItem LastShopItemPurchased;

    public ShopItem()
    {
        this.Collection = new List<ShopItem>();
    }

    [JsonSerializable("Type")]
    public ShopItemType Type { get; set; }
    [JsonSerializable("Icon")]
    public string Icon { get; set; }
    [JsonSerializable("Title")]
    public string Title { get; set; }
    [JsonSerializable("Subtitle")]
    public string Subtitle { get; set; }
    [JsonSerializable("Description")]
    public string Description { get; set; }
    [JsonSerializable("Amount")]
    public int Amount { get; set; }
    [JsonSerializable("CoinPrice")]
    public int CoinPrice { get; set; }
    [JsonSerializable("CoinPricesPerLevel", JsonOption.Container, typeof(int))]
    public List<int> CoinPricesPerLevel { get; set; }
    /// <summary>
    /// Stored as an int for JSON and exposed through the PowerupType cast.
    /// </summary>
    [JsonSerializable("powerup")]
    private int powerupType { get; set; }
    public PowerupType PowerupType
    {
        get
        {
            return (PowerupType) this.powerupType;
        }
        set
        {
            this.powerupType = (int) value;
        }
    }
    private int _diamondPrice;
    [JsonSerializable("DiamondPrice")]
    public int DiamondPrice
    {
        // For powerup upgrades, diamonds are charged only while the upgrade is gate-locked;
        // otherwise 0 is returned so coin pricing applies. A locked upgrade with no configured
        // price falls back to 5.
        get
        {
            if (this.Type == ShopItemType.PowerupLevelup)
            {
                var powerups = GameDirector.StaticUserSettings.Powerups;

                if (!powerups.CanUpgradePowerup(this.PowerupType))
                {
                    return 0;
                }

                if (!powerups.IsPowerupUpgradeLockedByGate(this.PowerupType))
                {
                    return 0;
                }

                // The fallback is written back to the field, so later reads return 5 without this
                // check.
                if (this._diamondPrice <= 0)
                {
                    this._diamondPrice = 5;
                }
            }

            return this._diamondPrice;
        }
    
        set
        {
            this._diamondPrice = value;
        }
    }
    [JsonSerializable("probability")]
    public float ProperbilityWeight { get; set; }
    /// <summary>
    /// Nested items; the constructor starts it as an empty list.
    /// </summary>
    [JsonSerializable("collection", JsonOption.Container, typeof(ShopItem))]
    public List<ShopItem> Collection { get; set; }
    [JsonSerializable("data")]
    public string Data { get; set; }

    /// <summary>
    /// Powerup upgrades cost the coin price for the current level, clamped to the last listed
    /// price; with prices 50, 100 and level 5, the result is 100. A maxed or gate-locked upgrade
    /// returns 0 so DiamondPrice takes over.
    /// </summary>
    public int GetActualCoinPrice (Game game)
    {
        if (game != null && this.Type == ShopItemType.PowerupLevelup)
        {
            if (!game.Director.UserSettings.Powerups.CanUpgradePowerup(this.PowerupType) ||
                game.Director.UserSettings.Powerups.IsPowerupUpgradeLockedByGate(this.PowerupType))
            {
                return 0;
            }
            
            int currentPoints = game.Director.UserSettings.Powerups.GetPowerupLevel(this.PowerupType);
            
            if (currentPoints < this.CoinPricesPerLevel.Count)
            {
                return this.CoinPricesPerLevel[currentPoints];
            }
            
            return this.CoinPricesPerLevel[this.CoinPricesPerLevel.Count - 1];
        }
        
        return this.CoinPrice; 
    }

    /// <summary>
    /// Only social, video-ad and link items count as free, and nothing is free without a game.
    /// </summary>
    public bool IsFree (Game game)
    {
        if (game == null)
        {
            return false;
        }

        if (this.Type == ShopItemType.SuperBox)
        {
            return false;
        }

        if (this.Type == ShopItemType.FacebookLike || this.Type == ShopItemType.TwitterFollow)
        {
            return true;
        }

        if (this.Type == ShopItemType.WatchAd)
        {
            return true;
        }

        if (this.Type == ShopItemType.Link)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Free items show Free; otherwise a store product's localized price is used, then the coin
    /// price, and last the diamond price.
    /// </summary>
    public string GetFormattedPrice(InAppPurchaseManager manager = null, Game game = null)
    {
        InAppProduct product = null;
        if (manager != null)
        {
            product = this.GetInAppProduct(manager);
        }

        if (this.IsFree(game))
        {
            return "Free";
        }

        int actualCoinPrice = this.GetActualCoinPrice(game);

        return product != null ? product.FormattedPrice : (actualCoinPrice > 0 ? actualCoinPrice.FormatNumber(true) : Language.FormatNumber(this.DiamondPrice));
    }

    [JsonSerializable("IAPIdentifier")]
    public string IAPIdentifier { private get; set; }

    public string PartialIAPIdentifier
    {
        get
        {
            return this.IAPIdentifier;
        }
    }

    /// <summary>
    /// Adds the store prefix only to non-empty identifiers; a null or empty identifier is returned
    /// as is.
    /// </summary>
    public string FullIAPIdentifier
    {
        get
        {
            if (!string.IsNullOrEmpty(this.IAPIdentifier))
            {
                return InAppProductTactileInfo.IdentifierPrefix + this.IAPIdentifier;
            }

            return this.IAPIdentifier;
        }
    }
    
    public InAppProduct GetInAppProduct(InAppPurchaseManager manager)
    {
        return manager != null ? manager.GetProductForIdentifier(this.FullIAPIdentifier) : null;
    }

    public IEnumerator Purchase(Game game)
    {
        return this.Purchase(game, null);
    }

    /// <summary>
    /// The OnExit handler restores the earlier paused state when the running fiber exits.
    /// </summary>
    public IEnumerator Purchase(Game game, Action<bool> callback)
    {
        bool wasGamePaused = game.Paused;

        yield return new Fibers.Fiber.OnExit(
            delegate()
            {
                game.Paused = wasGamePaused;
            });
        
        game.Paused = true;

        bool success = false;
        yield return TryPurchase(game, delegate (bool obj) { success = obj;});
        
        if (callback != null)
        {
            callback(success);
        }
    }

    /// <summary>
    /// A purchase with no store product, coin price or diamond price reports failure without
    /// charging anything.
    /// </summary>
    private IEnumerator TryPurchase(Game game, Action<bool> callback)
    {
        bool success = false;

        switch(this.Type)
        {
            case ShopItemType.FacebookLogin: 
                success = true;
                this.PurchaseSucceded(game);
                break;
            default:
                
                if (this.IsFree(game))
                {
                    success = true;
                    this.PurchaseSucceded(game);
                }
                else 
                {
                    int actualCoinPrice = this.GetActualCoinPrice(game);

                    InAppProduct product = this.GetInAppProduct(game.Director.InAppPurchaseManager);

                    if (product != null)
                    {
                        // Only a Succeeded status counts; any other status leaves success false.
                        yield return game.Director.InAppPurchaseManager.DoInAppPurchase(product, delegate(InAppPurchaseStatus obj) {
                            success = obj == InAppPurchaseStatus.Succeeded;
                        });

                        if (success)
                        {
                            this.PurchaseSucceded(game);
                        }
                    }
                    else if (actualCoinPrice > 0) 
                    {
                        // The currency purchase signals success by passing null to its callback.
                        yield return game.Director.InAppPurchaseManager.DoSoftCurrencyPurchase(actualCoinPrice, delegate (object obj) {
                            success = obj == null;
                        });
                        
                        if (success)
                        {
                            this.PurchaseSucceded(game);
                        }
                    }
                    else if (this.DiamondPrice > 0)
                    {
                        yield return game.Director.InAppPurchaseManager.DoHardCurrencyPurchase(this.DiamondPrice, delegate(object obj) {
                            success = obj == null;
                        });
                        
                        if (success)
                        {
                            this.PurchaseSucceded(game);
                        }
                    }
                }
                break;
        }
        
        callback(success);
    }

    /// <summary>
    /// Applies the item's effect. WatchAd and Link return early, so the bookkeeping at the end of
    /// this method is skipped for them.
    /// </summary>
    public void PurchaseSucceded (Game game)
    {
        switch (this.Type)
        {
            case ShopItemType.BuyCoins:
                game.Director.UserSettings.Currency.Coins += this.Amount;
                game.SaveUserSettings();
                game.Director.Analytics.LogCoinsConvertedFromBucks(this.Amount, this.DiamondPrice);
                break;
            
            case ShopItemType.BuyDiamonds:
                game.Director.UserSettings.Currency.Diamonds += this.Amount;
                game.SaveUserSettings();
                break;

            case ShopItemType.FinalBlast:
            case ShopItemType.Headstart:
            case ShopItemType.Shield:
                game.Director.UserSettings.Boosts.AddAmountFromShopItemType(this.Type, this.Amount);
                game.SaveUserSettings();
                break;

            // Boxes open on a new Update-bucket fiber, stepped once so the first view is pushed
            // immediately.
            case ShopItemType.Gearbox:
            case ShopItemType.SuperBox:
                Fibers.Fiber f = new Fibers.Fiber(this.OpenBoxes(game, this.Type), Fibers.FiberBucket.Update);
                f.Step();
                break;

            case ShopItemType.Skateboard:
                // Without an identifier, a random board is granted and saved; with one, the
                // board-bought view is shown for the current board.
                if (string.IsNullOrEmpty(this.PartialIAPIdentifier))
                {
                    game.Director.UserSettings.Boards.GiveRandomBoard(game.Director.boardDatabase);
                    game.SaveUserSettings();
                }
            else
                {
                    FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(game, game.Director.UserSettings.Boards.Current), false);
                }
                break;

            case ShopItemType.FacebookLogin:
                game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(default(UIEvent));    
                break;

            case ShopItemType.FacebookLike:
                Configuration fbconfig = game.Director.ConfigurationManager.Config;
                GameDirector.OpenURL(fbconfig.FacebookLikeNormalUrl, fbconfig.FacebookLikeAppUrl);
                // The social reward is CoinPrice, added even though IsFree treats the item as
                // free.
                game.Director.UserSettings.Currency.Coins += this.CoinPrice;
                game.Director.UserSettings.LikedOnFacebook = true;
                game.Director.UserSettings.Save();
                game.Director.GameEventManager.FireEvent(GameEventType.LikeOnFacebook);
                break;

            case ShopItemType.TwitterFollow:
                Configuration twconfig = game.Director.ConfigurationManager.Config;
                GameDirector.OpenURL(twconfig.TwitterFollowNormalUrl, twconfig.TwitterFollowAppUrl);
                game.Director.UserSettings.Currency.Coins += this.CoinPrice;
                game.Director.UserSettings.FollowedOnTwitter = true;
                game.Director.UserSettings.Save();
                game.Director.GameEventManager.FireEvent(GameEventType.FollowOnTwitter);
                break;

            case ShopItemType.PowerupLevelup:
                
                // Read before the upgrade, so the log gets the new level, previousPoints + 1.
                int previousPoints = game.Director.UserSettings.Powerups.GetPowerupLevel(this.PowerupType);
                game.Director.UserSettings.Powerups.UpgradePowerup(this.PowerupType);
                game.Director.Analytics.LogPowerupUpgrade(this.PowerupType.ToString(), previousPoints + 1);
                game.SaveUserSettings();
                game.Director.GameEventManager.FireEvent(GameEventType.LevelUpPowerup);
                
                if (!game.Director.UserSettings.Powerups.IsAnyPowerupsLocked())
                {
                    game.Director.GameEventManager.FireEvent(GameEventType.UnlockEveryPowerup);
                }
                
                if (game.Director.UserSettings.Powerups.IsAnyPowerupsMaxedOut())
                {
                    game.Director.GameEventManager.FireEvent(GameEventType.MaxOutAnyPowerup);
                }

                // The level-up view runs after the upgrade is saved and the events are fired.
                FiberCtrl.Pool.Run(AdProviderKiip.ShowPowerLevelUpView(game, this), false);
                break;
            
            case ShopItemType.WatchAd:
            
                // The reward and the purchase event depend on the video result, so they are
                // handled in the callback rather than at the end of this method.
                FiberCtrl.Pool.Run(this.ShowDailyVideo(game, delegate (bool succes) 
                {
                    if (succes)
                    {
                        game.Director.UserSettings.DailyVideoLastSeenDay = DateHelper.GetDayID();
                        
                        // Coins take priority; diamonds are given only when CoinPrice is 0 or
                        // less.
                        if (this.CoinPrice > 0)
                        {
                            game.Director.UserSettings.Currency.Coins += this.CoinPrice;
                        }
                        else if (this.DiamondPrice > 0)
                        {
                            game.Director.UserSettings.Currency.Diamonds += this.DiamondPrice;
                        }
                        
                        game.SaveUserSettings();
                        
                        ShopItem.LastShopItemPurchased = this;
                        
                        if (ShopItem.ShopItemTypePurchased != null)
                        {
                            ShopItem.ShopItemTypePurchased(this.Type);
                        }
                    }
                }), false);
                return;

            case ShopItemType.Link:
                GameDirector.OpenURL(this.Data, string.Empty);
                return;

            case ShopItemType.RemoveAds:
                game.Director.UserSettings.PayingUser = true;
                game.SaveUserSettings();
                break;
        }

        ShopItem.LastShopItemPurchased = this;
        
        if (ShopItem.ShopItemTypePurchased != null)
        {
            ShopItem.ShopItemTypePurchased(this.Type);
        }
    }

    /// <summary>
    /// Subtitle is a format string whose {0} gets the current count of coins, diamonds or the
    /// boost.
    /// </summary>
    public string GetFormattedSubtitle(Game game)
    {
        switch (this.Type)
        {
            case ShopItemType.BuyCoins:
                return string.Format(this.Subtitle, game.Director.UserSettings.Currency.Coins);
            
            case ShopItemType.BuyDiamonds:
                return string.Format(this.Subtitle, game.Director.UserSettings.Currency.Diamonds);
            
            case ShopItemType.FinalBlast:
            case ShopItemType.Headstart:
            case ShopItemType.Shield:
                return string.Format(this.Subtitle, game.Director.UserSettings.Boosts.GetAmountFromShopItem(this.Type));
            
            default:
                return this.Subtitle;
        }
    }

    /// <summary>
    /// Picks the singular or plural localization key; types without a key return an empty string.
    /// </summary>
    public string GetBoxName(bool plural)
    {
        switch (this.Type)
        {
            case ShopItemType.BuyCoins:
                return NGUILocalization.Get(plural ? "COINS" : "COIN");
            
            case ShopItemType.BuyDiamonds:
                return NGUILocalization.Get(plural ? "BUCK_PLURAL" : "BUCK");

            case ShopItemType.Headstart:
                return NGUILocalization.Get(plural ? "HEADSTART_PLURAL" : "HEAD_START");

            case ShopItemType.Shield:
                return NGUILocalization.Get(plural ? "FORCE_FIELD_PLURAL" : "FORCE_FIELD");
            
            case ShopItemType.FinalBlast:
                return NGUILocalization.Get(plural ? "FINAL_BLAST_PLURAL" : "FINAL_BLAST");
            
            default:
                return string.Empty;
        }
    }

    public override string ToString()
    {
        return this.Title;
    }

    /// <summary>
    /// Opens Amount boxes one after another, waiting for each view's Finished before pushing the
    /// next; an Amount of 3 gives three views in turn. Type here is the parameter, not the
    /// property.
    /// </summary>
    private IEnumerator OpenBoxes(Game game, ShopItemType Type)
    {
        for (int i = 0; i < this.Amount; i++)
        {
            if (Type == ShopItemType.SuperBox)
            {
                game.Director.Analytics.LogSuperBoxPurchased();
                game.Director.GameEventManager.FireEvent(GameEventType.BuySuperBox);
            }
            else
            {
                game.Director.Analytics.LogGearBoxPurchased();
            }
 
            GearBoxView view = game.GameMenu.OverlayViews.PushView<GearBoxView>();
            view.Show(Type == ShopItemType.SuperBox ? GearBoxView.BoxType.SuperBox : GearBoxView.BoxType.GearBox);
            
            while(!view.Finished)
            {
                yield return null;
            }
        }
    }
    
    /// <summary>
    /// Success means the provider reported a positive amount; the amount itself is not used.
    /// </summary>
    private IEnumerator ShowDailyVideo(Game game, Action<bool> callback)
    {
        bool wasSuccess = false;
        yield return game.Director.AdProviderManager.ShowFreeCoinsVideo ( 
            delegate(int amount) 
            {
                wasSuccess = amount > 0;
            });
        
        if (callback != null)
        {
            callback(wasSuccess);
        }
    }

    /// <summary>
    /// Matches on type, powerup and partial IAP identifier only; amounts, prices and titles are
    /// ignored.
    /// </summary>
    public bool ConsideredEqual(ShopItem other)
    {
        return this.Type == other.Type && this.powerupType == other.powerupType && this.PartialIAPIdentifier == other.PartialIAPIdentifier;
    }
}
