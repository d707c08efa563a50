/*
 * Shows the current character's active missions, its rank bar and, when the rank is capped, an
 * offer to unlock the next rank for coins or bucks. Initialize sorts the missions, fills one
 * MissionItem per slot, counts the completed ones and sets ClaimingNeeded, which passes the flag
 * to every item and may start a hint-hand fiber. A claim click runs ResolveMission on
 * animateFiber: it flies each medal into the rank bar, awards it, reports rank-ups and then
 * replaces the mission. A skip click first buys the skip through missionShopItem and then resolves
 * the mission in the same way. Both fibers are manual and advance only in Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Random = UnityEngine.Random;

public class MissionPanel : MonoBehaviour
{
    public RankBar rankBar;
    public Instantiator2[] missions;
    public GameObject missionItemPrefab;
    public GameObject characterMaxedOutPivot;
    public GameObject characterNotMaxedOutPivot;
    public GameObject rankNotMaxedOut;
    public GameObject rankMaxedOut;
    public UILabel rankMaxedOutDescription;
    public UILabel rankMaxedOutCoinPrice;
    public UILabel rankMaxedOutBucksPrice;
    public UILabel rankNextRankCount;
    public GameObject unlockButton;
    public GameObject unlockButtonBucks;
    public GameObject orWord;
    public Transform centerPivot;
    public Transform notOutfitsButtonPivot;

    private Game game;
    private ShopItem unlockRankShopItem;
    /// <summary>
    /// Backing field for ClaimingNeeded. Write through the property so that the items, the hand and
    /// the event stay in step.
    /// </summary>
    private bool claimingNeeded = false;
    /// <summary>
    /// Number of completed missions among the shown slots. Initialize counts it, and ResolveMission
    /// lowers it by one for each resolved mission.
    /// </summary>
    private int missionsToClaim = 0;
    /// <summary>
    /// The first configured mission shop item, or null if none exists. It supplies the skip price
    /// and the purchase in Claiming.
    /// </summary>
    private ShopItem missionShopItem;
    private bool claimingEnabled = false;
    private bool isFromPauseMenu = false;

    /// <summary>
    /// Created in Initialize. While it is not terminated a claim is in progress, which IsAnimating
    /// reports.
    /// </summary>
    private Fiber animateFiber;
    private Fiber handFiber;

    /// <summary>
    /// Set for as long as a skip purchase and its resolution are running, so that repeated skip
    /// clicks are ignored.
    /// </summary>
    private bool isSkipping = false;
    /// <summary>
    /// Blocks further unlock clicks until the current rank-unlock purchase reports back.
    /// </summary>
    private bool maxedOutButtonClicked = false;

    public event Action<MissionPanel> ClaimingNeededChanged;
    public event Action RankedUp;

    /// <summary>
    /// Checks x first: if x is a level-up mission it compares as greater. Otherwise a level-up y
    /// compares as greater. All other missions are ordered by ascending ID. For example, IDs 5 and
    /// 2 plus a level-up mission sort as 2, 5, level-up.
    /// </summary>
    private static Comparison<Mission> missionOrder = (x, y) =>
    {
        // Level up missions should be always to the end of the list.
        if (x.Definition.IsLevelUpMission)
            return 1;

        if (y.Definition.IsLevelUpMission)
            return -1;

        return x.Definition.ID.CompareTo(y.Definition.ID);
    };
    
    public bool ClaimingNeeded
    {
        get
        {
            return claimingNeeded;
        }
        set
        {
            // The items are updated and the hand is restarted on every assignment, even when the
            // value is unchanged. Only the event depends on a real change.
            bool oldClaimingNeeded = claimingNeeded;
            claimingNeeded = value;
            
            for (int i = 0; i < missions.Length; i++)
            {
                MissionItem mission = missions[i].GetInstanceAs<MissionItem>();
                mission.SetClaimingNeeded(claimingNeeded);
            }

            // Ends any current hand before a new one may start, so at most one hand fiber exists.
            if (handFiber != null)
                handFiber.Terminate();

            // The hint hand is only for touch or mouse use. No hand is created while a joystick is
            // present.
            if (claimingNeeded && !ControllerInputManager.Instance.IsJoystickPresent)
                handFiber = new Fiber(HandLogic(), FiberBucket.Manual);

            // No need to send events since nothing changed since last time.
            if (claimingNeeded == oldClaimingNeeded)
                return;

            // Send events about state change.
            if (ClaimingNeededChanged != null)
                ClaimingNeededChanged(this);
        }
    }
    
    // Use this for initialization
    public void Initialize(Game game, bool claimingEnabled, bool isFromPauseMenu = false)
    {
        // Also called again from ResolveMission and UnlockRank to rebuild the whole panel, so
        // every step here must be safe to repeat.
        this.game = game;
        this.claimingEnabled = claimingEnabled;
        this.isFromPauseMenu = isFromPauseMenu;

        // When the panel is opened from the pause menu, the rank-unlock buttons and the word
        // between them are hidden.
        unlockButton.SetActive(!isFromPauseMenu);
        unlockButtonBucks.SetActive(!isFromPauseMenu);
        orWord.SetActive(!isFromPauseMenu);

        List<Mission> missions = game.Director.UserSettings.Characters.Current.Missions.ActiveMissions;
        // List.Sort reorders the list returned by ActiveMissions in place. The panel does not make
        // a copy of it.
        missions.Sort(missionOrder);
        
        rankBar.UpdateBar(game);

        missionShopItem = game.Director.ConfigurationManager.Config.MissionItems.Count > 0 ? game.Director.ConfigurationManager.Config.MissionItems[0] : null;
        string price = missionShopItem != null ? missionShopItem.GetFormattedPrice(game.Director.InAppPurchaseManager) : string.Empty;

        missionsToClaim = 0;
        // Slots beyond the number of missions are hidden. For example, three slots and two
        // missions hide the third slot.
        for (int i = 0; i < this.missions.Length; ++i)
        {
            bool active = i < missions.Count;
            
            if (active == true)
            {
                this.missions[i].DisableAutomaticInstanceCreation = true;

                MissionItem missionItem = this.missions[i].GetInstanceAs<MissionItem>();
                missionItem.Initialize(game,
                                       i,
                                       missions[i],
                                       rankBar,
                                       claimingEnabled,
                                       isFromPauseMenu,
                                       price,
                                       i == 2); // Show the sale label only in the third row.

                // During tutorial level up mission is active and user should not be able to mess the mission system.
                if (game.Director.UserSettings.TutorialActive && isFromPauseMenu == true)
                    missionItem.DisableButtons();

                // Removing the handler before adding it keeps repeated Initialize calls from
                // subscribing the same handler twice.
                missionItem.ClaimClicked -= HandleMissionItemClaimClicked;
                missionItem.ClaimClicked += HandleMissionItemClaimClicked;

                missionItem.SkipClicked -= HandleMissionItemSkipClicked;
                missionItem.SkipClicked += HandleMissionItemSkipClicked;

                if (missions[i].IsComplete == true)
                    ++missionsToClaim;
            }
            else
                this.missions[i].gameObject.SetActive(false);
        }

        // A fresh manual fiber replaces the previous one on every Initialize. It runs only after a
        // claim starts it.
        animateFiber = new Fiber(FiberBucket.Manual);

        missionItemPrefab.SetActive(false);

        var rankResult = game.Director.UserSettings.Characters.Current.GetRank(game.Director.rankDatabase);
        bool isCharacterMaxedOut =game.Director.UserSettings.Characters.Current.IsCharacterRankMaxedOut(rankResult);
        characterMaxedOutPivot.SetActive(isCharacterMaxedOut);
        characterNotMaxedOutPivot.SetActive(!isCharacterMaxedOut);

        // Claiming is needed only when at least one mission is complete and the rank is not
        // capped. For example, two complete missions with wasMaxedOut true give false.
        ClaimingNeeded = missionsToClaim > 0 && !isCharacterMaxedOut && !rankResult.wasMaxedOut;
        
        if(!isCharacterMaxedOut)
        {
            rankNotMaxedOut.SetActive(!rankResult.wasMaxedOut);
            rankMaxedOut.SetActive(rankResult.wasMaxedOut);
            
            if(rankResult.wasMaxedOut)
            {
				rankMaxedOutDescription.text = string.Format(Language.Get("CHARACTER_RANK_LOCKED"), 25);
                rankNextRankCount.text = string.Format("+{0}", 25);
                // setBoth is true so that both the coin price and the bucks price are filled in
                // for the two labels below.
                unlockRankShopItem = CreateUnlockRankShopItem(false, true);
                rankMaxedOutCoinPrice.text = unlockRankShopItem.CoinPrice.FormatNumber(); 
                rankMaxedOutBucksPrice.text = Language.FormatNumber(unlockRankShopItem.DiamondPrice);
            }
        }
    }
    
    public void SetOutfitsButtonAvailable(bool isAvailable)
    {
        // Moves the content to the alternate pivot's position when no outfits button is shown.
        centerPivot.localPosition = isAvailable ? Vector3.zero : notOutfitsButtonPivot.localPosition;
    }

    public void StopHand()
    {
        if (handFiber != null)
            handFiber.Terminate();
    }

    void Update()
    {
        // Both fibers were created with FiberBucket.Manual, so this is the only place they
        // advance.
        if (animateFiber != null)
            animateFiber.Step();

        if (handFiber != null)
            handFiber.Step();
    }

    void OnDestroy()
    {
        // Ends the hint hand together with the panel.
        if (handFiber != null)
            handFiber.Terminate();

        handFiber = null;
    }

    // Event handlers.
    private void HandleMissionItemClaimClicked(MissionItem missionItem)
    {
        // Cannot animate if already aniamting!
        if (IsAnimating == true)
            return;

        game.Director.Sounds.claimClicked.Play();
        // The claim runs on animateFiber, which makes IsAnimating true until ResolveMission
        // finishes.
        animateFiber.Start(ResolveMission(missionItem));
    }

    private void HandleMissionItemSkipClicked(MissionItem missionItem)
    {
        // Cannot animating if already aniamting!
        if (IsAnimating == true)
            return;

        if (isSkipping)
            return;

        if (ClaimingNeeded)
            return;

        isSkipping = true;
        // Runs on the shared pool rather than animateFiber, so isSkipping, not IsAnimating, guards
        // it.
        FiberCtrl.Pool.Run(Claiming(missionItem));
    }

    // Animation related methods.
    private bool IsAnimating
    {
        get
        {
            // Depends on Initialize having created animateFiber.
            return !animateFiber.IsTerminated;
        }
    }

    // Process mission.
    private IEnumerator ResolveMission(MissionItem missionItem)
    {
        // For each medal, the rank is read before and after the medal is added. If the rank rose
        // or the result is maxed out, the rank-up events run, and a wasMaxedOut result stops the
        // loop early. The mission is then replaced by a new one, saved, and the item slides back
        // in unless the cap was reached.
        missionItem.StartClaim();

        if (handFiber != null)
            handFiber.Terminate();

        // Set when the rank cap stops medal awarding. It skips the slide animations and makes the
        // panel rebuild at the end.
        bool maxLevelReached = false;

        // Fetch medals and move them one by one.
        for (int i = 0; i < missionItem.MedalsCount; ++i)
        {
            // Get rank before claiming medal.
            var rankResult = game.Director.UserSettings.Characters.Current.GetRank(game.Director.rankDatabase);
            var previousRank = rankResult.rank;

            // Let's find the slot the medal needs to go to.
            var destSlot = rankBar.medals.GetSlot(rankBar.medals.Progress);
            // Input is blocked only while the medal is in flight.
            UICamera.DisableInput();
            yield return missionItem.MoveMedal(i, destSlot.transform.position);
            UICamera.EnableInput();

            game.Director.Sounds.medalHit.Play();

            // The increment is saved by SaveUserSettings after the mission is resolved.
            game.Director.UserSettings.Characters.Current.Medals++;

			// Get rank after claiming medal.
			rankResult = game.Director.UserSettings.Characters.Current.GetRank(game.Director.rankDatabase);
			var nextRank = rankResult.rank;

            // If we got new rank or  the result is maxed out, display rank up -message.
			if(nextRank > previousRank || game.Director.rankDatabase.IsRankResultMaxedOut(rankResult))
			{
				// For example, a previous rank of 3 and a rank of 4 after this medal enter this
				// branch, as does any maxed-out result.
				if(game.Director.UserSettings.Characters.IsAnyCharacterMaxedOut(game.Director.rankDatabase))
					game.Director.GameEventManager.FireEvent(GameEventType.MaxOutAnyCharacter);

                missionItem.ShowMedal(i);
				game.Director.Analytics.LogCharacterRankUp(game.Director.UserSettings.Characters.Current.Definition.Name, nextRank);

                // The Kiip rank-up view finishes before RankedUp is raised.
                yield return AdProviderKiip.ShowCharacterRankUpView(game, game.Director.UserSettings.Characters.Current);

                // Fire rank up event.
                if (RankedUp != null)
                    RankedUp();
                
                missionItem.HideMedal(i);

				// The remaining medals are not awarded. For example, with 3 medals and the cap
				// reached on the second, the third is skipped.
				if(rankResult.wasMaxedOut)
				{
					maxLevelReached = true;
					break;
				}
			}
			
            // Refreshed after every medal that does not stop the loop.
            rankBar.UpdateBar(game);
        }
        
        // Input stays blocked from here until after MoveIn.
        UICamera.DisableInput();

        // Moving out normally wastes time, just destroy the object if this was the last medal.
        if (!maxLevelReached)
            yield return missionItem.MoveOut();

        // Resolve current mission and set a new one in its place.
        game.Director.UserSettings.Characters.Current.Missions.MissionEvaluator = MissionEvaluator;
        Mission mission = game.Director.UserSettings.Characters.Current.Missions.ResolveMissionAndCreateNew(missionItem.CurrentMission, missionItem.FavoriteLevelUpMissions);
        game.Director.UserSettings.Characters.Current.Missions.MissionEvaluator = null;
        game.SaveUserSettings();

        // Update missions UI.
        string price = missionShopItem != null ? missionShopItem.GetFormattedPrice(game.Director.InAppPurchaseManager) : string.Empty;
        missionItem.UpdateUI(mission, price);

        --missionsToClaim;
        // After a cap is reached, claiming is off regardless of the remaining count.
        ClaimingNeeded = missionsToClaim > 0 && !maxLevelReached;

        if (!maxLevelReached)
            yield return missionItem.MoveIn();

        UICamera.EnableInput();
        ControllerInputManager.Instance.RefreshGroups();
        
        game.Director.UserSettings.Characters.Current.CheckForMaxedOut(game.Director.rankDatabase);

        // We can end up on removing a mission that actually triggers the rank maxed out state.
        if (maxLevelReached)
            Initialize(game, claimingEnabled, isFromPauseMenu);
    }

    /// <summary>
    /// Decides whether a mission definition may be given out. It returns false for board level-ups
    /// when every board is upgraded, for powerup level-ups when none can be upgraded, for pickups
    /// of a powerup at level 0, and for beating your own high score without a valid Facebook
    /// session. It returns true for everything else, including those objectives when their check
    /// passes.
    /// </summary>
    private bool MissionEvaluator(MissionDefinition mission)
    {
        switch (mission.Objective)
        {
            case GameEventType.LevelUpBoard:
                return !game.Director.UserSettings.Boards.IsEveryThingUpgraded(game.Director.boardDatabase);

            case GameEventType.LevelUpPowerup:
                PowerupType unusedType;
                int unusedLevel;
                return game.Director.UserSettings.Powerups.TryFindUpgradablePowerup(out unusedType, out unusedLevel);

            case GameEventType.PickupRocket:
                if (game.Director.UserSettings.Powerups.GetPowerupLevel(PowerupType.Rocket) == 0)
                    return false;
                break;

            case GameEventType.PickupCloud:
                if (game.Director.UserSettings.Powerups.GetPowerupLevel(PowerupType.Cloud) == 0)
                    return false;
                break;

            case GameEventType.PickupMagnet:
                if (game.Director.UserSettings.Powerups.GetPowerupLevel(PowerupType.Magnet) == 0)
                    return false;
                break;
            
            case GameEventType.PickupShield:
                if (game.Director.UserSettings.Powerups.GetPowerupLevel(PowerupType.Shield) == 0)
                    return false;
                break;
            
            case GameEventType.PickupScoreDoubler:
                if (game.Director.UserSettings.Powerups.GetPowerupLevel(PowerupType.Score2x) == 0)
                    return false;
                break;
            
            case GameEventType.BeatOwnHighScore:
                if (game.Director.FacebookClient.IsSessionValid == false)
                    return false;
                break;
        }

        return true;
    }

    private IEnumerator Claiming(MissionItem missionItem)
    {
        // Mission item shop was not available from configuration.
        if (missionShopItem == null)
        {
            isSkipping = false;
            yield break;
        }

        bool succes = false;
        // The purchase reports its result through the callback, and the mission is resolved only
        // on success. isSkipping is cleared on both paths.
        yield return missionShopItem.Purchase(game, (bool succeded) => succes = succeded);

        if (succes == true)
            yield return ResolveMission(missionItem);

        isSkipping = false;
    }

	/// <summary>
	/// Returns the first item whose mission is complete and whose claim button is active, or null
	/// if there is none.
	/// </summary>
	private Transform FindClaimButton()
	{
		for(int i = 0; i < missions.Length; i++)
		{
			MissionItem missionItem = missions[i].GetInstanceAs<MissionItem>();
			if(missionItem.CurrentMission != null && missionItem.CurrentMission.IsComplete && missionItem.ClaimButton.gameObject.activeSelf)
				return missionItem.ClaimButton;
		}
		return null;
	}

    private IEnumerator HandLogic()
    {
		// The hint appears only after 5 seconds, and only if a claim button is still available by
		// then.
		yield return FiberHelper.Wait(5f);
		Transform claimbutton = FindClaimButton();
		if(claimbutton == null)
			yield break;
        // The hand moves from 1.3 to the right and 0.3 above the button toward just beside it, at
        // z -1 relative to the button.
        AttentionHand hand = game.GameMenu.CreateHand(gameObject, claimbutton.position + new Vector3(1.3f, 0.3f, -1f), claimbutton.position + new Vector3(0.1f, 0f, -1f), false);
        // The yielded OnExit callback destroys the hand object.
        yield return new Fiber.OnExit(() =>
        {
            Destroy(hand.gameObject);
            hand = null;
        });
            
        // Keeps the fiber, and so the hand, alive until the game state becomes Playing or the
        // fiber is terminated.
        while (game.CurrentState != Game.State.Playing)
            yield return null;
    }

    
    #region "Message bar buttons"

    void CoinUnlockClicked(UIEvent e)
    {
        UnlockRank(true);
    }

    void BucksUnlockClicked(UIEvent e)
    {
        UnlockRank(false);
    }
    
    /// <summary>
    /// The flag is cleared in the purchase callback whatever the result. On success the max rank is
    /// raised, saved, and the panel is rebuilt with claiming enabled and not in pause-menu mode.
    /// </summary>
    private void UnlockRank(bool isCoinPrice)
    {
        if (maxedOutButtonClicked)
            return;

        maxedOutButtonClicked = true;

        unlockRankShopItem = CreateUnlockRankShopItem(isCoinPrice, false);
        FiberCtrl.Pool.Run(unlockRankShopItem.Purchase(game, (succes) =>
            {
                maxedOutButtonClicked = false;

                if (succes)
                {
                    game.Director.UserSettings.Characters.Current.UpgradeMaxRank(game.Director.rankDatabase);
                    game.SaveUserSettings();
                    Initialize(game, true);
                }
            }));
    }
    
    // Create fake shop item for rank unlocking. Missing basket image on purpose.
    private ShopItem CreateUnlockRankShopItem(bool isCoinPrice, bool setBoth)
    {
        // The item is built for each use and not taken from the configuration. setBoth fills both
        // prices for display. Otherwise only the chosen currency is set, so the purchase charges
        // that currency alone.
        ShopItem shopItem = new ShopItem();

        shopItem.Type = ShopItemType.LabelSplitter;

        // Has the character specific gate price.
        int coinPrice;
        int bucksPrice;
        var gatePrice = FindUnlockGatePrice(game.Director.UserSettings.Characters.Current);

        if (gatePrice != null)
        {
            coinPrice = gatePrice.CoinPrice;
            bucksPrice = gatePrice.BucksPrice;
        }

        // Fall back to default bucks purchase and configurable value in editor. 
        else
        {
            // Price should be 100 000 coins.
            coinPrice = 100000;

            bucksPrice = game.Director.ConfigurationManager.Config != null ?
                game.Director.ConfigurationManager.Config.CharacterRankDefaultBucksPrice :
                5;
        }

        if (setBoth)
        {
            shopItem.DiamondPrice = bucksPrice;
            shopItem.CoinPrice = coinPrice;
        }
        else if (isCoinPrice)
            shopItem.CoinPrice = coinPrice;
        else
            shopItem.DiamondPrice = bucksPrice;

        return shopItem;
    }

    // For finding gate price for specific character or default gate price.
    private CharacterRankGatePrice FindUnlockGatePrice(Character character)
    {
        // Returns null when there is no config or it has no gate prices. Otherwise it makes two
        // passes.
        var config = game.Director.ConfigurationManager.Config;

        // Non-localized config file?
        if (config == null)
            return null;

        // No gate prices defined?
        if (config.CharacterRankGatePrices == null)
            return null;

        // Empty collection?
        if (config.CharacterRankGatePrices.Count == 0)
            return null;

        // Names are compared in lower case, so a config entry differing only in case still
        // matches.
        var characterName = character.Definition.Name.ToLowerInvariant();

        // First look up if we have a rigth rank for a character.
        for (int i = 0; i < config.CharacterRankGatePrices.Count; ++i)
        {
            var gatePrice = config.CharacterRankGatePrices[i];

            // Right value is for charater we are checking.
            if (gatePrice.Rank == character.MaxRank && gatePrice.Character.ToLowerInvariant() == characterName)
                return gatePrice;
        }

        // Couldn't find character specific gate price, now let's see if we have a fallback in localized file.
        for (int i = 0; i < config.CharacterRankGatePrices.Count; ++i)
        {
            var gatePrice = config.CharacterRankGatePrices[i];

            // Fallback price is used for characters that don't have their own configurable gate price.
            if (gatePrice.Rank == character.MaxRank && gatePrice.Character.ToLowerInvariant() == "all")
                return gatePrice;
        }

        return null;
    }
    
    #endregion
}
