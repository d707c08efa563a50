/*
 * Drives the boards shop tab. A scroll list picks a board definition, and UpdateStats and
 * UpdateButton fill the name, level, bonus and buy/upgrade controls from the user's owned boards.
 * Initialize must run before the enable hooks, because they subscribe to BuyBoard game events only
 * once gameMenu is set. Selecting an owned board makes it the user's current board. When the tab
 * hides, the character boards are reloaded if the current board differs from the one captured when
 * the tab was shown. Upgrade and buy requests are each guarded by a busy flag until their callback
 * arrives.
 */
using UnityEngine;
using System;

public class MainMenuBoards : MonoBehaviour
{
    [Serializable]
    public class TypePivot
    {
        public string name;
        public GameObject pivot;
    }

    [Serializable]
    public class AbilityIcon
    {
        public SpecialAbility ability;
        public string iconName;
        public UISprite icon;
    }

    public MainMenuBoardsScrollList scrollList;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public GameObject levelPivot;
    public GameObject notPuchasedPivot;
    public GameObject boardDisplay;
    public GameObject adDisplay;
    public UIButtonSimple adButton;
    public MainMenuBoardsUpgradeButton upgradeButton;
    public GameObject normalPivot;
    public GameObject specialPivot;
    public UILabel normalOwnedTitle;
    public UILabel normalOwnedAmount;
    public UILabel bonusTitle;
    public UILabel bonusAmountValue;
    public UILabel bonusAmountType;
    
    public UILabel specialAbilityLabel;
    public GameObject playButton;
    public GameObject descriptionBox;
    public GameObject previewButton;
    public TypePivot[] types;

    public event System.Action BuyButtonClicked;

    GameDirector director;
    GameMenu gameMenu;
    GameObject selectedBoard;
    BoardDatabase boardDatabase;
    /// <summary>
    /// Holds the current board as captured when the tab was last focused. CheckForBoardReload
    /// compares against it.
    /// </summary>
    Board boardCharactersHaveLoaded;

    [NonSerialized]
    public BoardDefinition BoardToFocus;

    public Instantiator2 saleSticker;

    public GameObject specialAbilityPivot;
    public AbilityIcon[] abilityIcons;

    /// <summary>
    /// Records the board last made current by UpdateStats, so it is not reassigned on every
    /// refresh.
    /// </summary>
    Board lastBoard;
    bool isUpgrading;
    bool isBuying;

    /// <summary>
    /// Every pivot is set, so only the pivots whose name matches stay active. If nothing matches,
    /// all are hidden.
    /// </summary>
    public void ActivateTypePivot(string name)
    {
        for (int i = 0; i < types.Length; i++)
        {
            types[i].pivot.SetActive(types[i].name == name);
        }
    }

    /// <summary>
    /// Each matching entry gets its sprite name. The ability pivot stays visible only if at least
    /// one entry matches, so SpecialAbility.None with no entry hides it.
    /// </summary>
    void UpdateAbilityIcon(SpecialAbility ability)
    {
        bool activated = false;

        for(int i = 0; i < abilityIcons.Length; i++)
        {
            if (abilityIcons[i].ability == ability)
            {
                activated = true;
                if (abilityIcons[i].icon != null)
                {
                    // Set sprite name
                    abilityIcons[i].icon.spriteName = abilityIcons[i].iconName;
                }
            }
        }

        specialAbilityPivot.SetActive(activated);
    }

    public void Initialize(GameMenu gameMenu)
    {
        this.gameMenu = gameMenu;

        scrollList.Initialize(gameMenu);
        scrollList.SelectedItemChanged += HandleScrollListSelectedItemChanged;

        boardDatabase = gameMenu.Game.Director.boardDatabase;

        director = gameMenu.Game.Director;

        upgradeButton.Initialize(gameMenu);
        upgradeButton.UpgradeClicked += HandleUpgradeButtonUpgradeClicked;
        upgradeButton.BuyClicked += HandleUpgradeButtonBuyClicked;

        UpdateSaleSticker();
    }

    void OnEnable()
    {
        // OnEnable can fire before Initialize. Without a gameMenu there is no event manager to
        // subscribe to yet.
        if (gameMenu == null)
            return;
        
        gameMenu.Game.Director.GameEventManager.OnEvent += HandleOnEvent;
    }

    void OnDisable()
    {
        if (gameMenu == null)
            return;
        
        gameMenu.Game.Director.GameEventManager.OnEvent -= HandleOnEvent;
    }

    void HandleOnEvent(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute)
    {
        if (gameEvent != GameEventType.BuyBoard)
            return;

        // Updating stat buttons because amount of modifierValue is affected and price of next level
        UpdateStats();
        UpdateButton();
        scrollList.RefreshBoards();
    }

    void HandleScrollListSelectedItemChanged(MainMenuBoardsScrollList scrollList)
    {
        UpdateStats();
        UpdateButton();
    }

    void TabShown()
    {
        InvokeFocusBoard();
    }

    public void InvokeFocusBoard()
    {
        // Clearing this lets UpdateStats reassign the current board for the focused selection.
        lastBoard = null;

        boardCharactersHaveLoaded = director.UserSettings.Boards.Current;

        scrollList.Refresh();

        scrollList.RefreshBoards();

        scrollList.FocusBoard(
            BoardToFocus == null ? 
            director.UserSettings.Boards.Current.Definition : 
            BoardToFocus);

        // Stats are filled only when the list actually has a selection after focusing.
        if (scrollList.SelectedItem != null)
        {
            UpdateStats();
            UpdateButton();
        }

        BoardToFocus = null;
    }

    void TabHidden()
    {
        previewButton.SetActive(false);
        descriptionBox.SetActive(false);
        CheckForBoardReload();
    }

    public void CheckForBoardReload()
    {
        // A current board that changed while the tab was open means the characters' boards must be
        // refreshed.
        if (boardCharactersHaveLoaded != director.UserSettings.Boards.Current)
        {
            UpdateCharacterBoards();
        }
    }

    void UpdateStats()
    {
        // A selection with no definition is treated as the ad slot, and the else branch shows the
        // ad display.
        BoardDefinition def = scrollList.SelectedItem.BoardDefinition;

        if (def != null)
        {
            boardDisplay.SetActive(true);
            adDisplay.SetActive(false);
            nameLabel.text = def.Name.ToUpper();
            Board board = director.UserSettings.Boards.GetEntityFromDefinition(def);
            // Level is zero-based, so level 0 is displayed as "1". Unowned boards show no level.
            levelLabel.text = board != null 
            ? String.Format("{0}", board.Level + 1) 
                : string.Empty;
            levelPivot.SetActive(board != null);
            notPuchasedPivot.SetActive(!scrollList.SelectedItem.IsPurchased);

            int amountOfBoards = boardDatabase.CountBoardsOfType(def);
            // A board type with more than one board in the database is shown as a collection, with
            // an owned/total count. A type with a single board shows its special ability instead.
            bool isNormalBoard = amountOfBoards > 1;
            normalPivot.SetActive(isNormalBoard);
            specialPivot.SetActive(!isNormalBoard);
            
            ActivateTypePivot(def.boardType.Name);
            
            if (isNormalBoard)
            {
                int amountOfPurchasedBoards = gameMenu.Game.Director.UserSettings.Boards.CountBoardsOfType(def);
                normalOwnedTitle.text = String.Format(Language.Get("BOARDS_OWNED"), Language.Get(def.boardType.PluralisName.ToUpper()));
                normalOwnedAmount.text = String.Format("{0}/{1}", amountOfPurchasedBoards, amountOfBoards);
                bonusTitle.text = String.Format(Language.Get("BOARDS_BONUS"), Language.Get(def.boardType.PluralisName.ToUpper()));
            }
            else
            {
                bonusTitle.text = String.Format(Language.Get("BOARDS_BONUS"), Language.Get(def.Name.ToUpper()));
                specialAbilityLabel.text = Language.Get(def.ability.ToString().ToUpper());
            }


            float amountActivated = gameMenu.Game.Director.UserSettings.Boards.GetModifierValueOfType(gameMenu.Game, def);
            float totalAmount = gameMenu.Game.Director.boardDatabase.GetModifierTotalOfType(gameMenu.Game, def, Modifier.Feature.Coins);


            // For a board the user does not own, the level-0 bonus is added as a preview of what
            // buying would give.
            if (board == null)
            {
                amountActivated += def.GetModifierValue(gameMenu.Game, 0);
            }

            // The percentage is rounded up, so 12.3 is shown as "13%".
            bonusAmountValue.text = String.Format("{0}%", Mathf.CeilToInt(amountActivated));

            bonusAmountType.text = String.Format("{0}", Language.Get(def.boardType.ModifierType.ToString().ToUpper()).ToUpper());
            CenterLabels(bonusAmountValue, bonusAmountType);

            // Merely selecting an owned board switches the user's current board to it.
            if(board != null && lastBoard != board)
            {
                lastBoard = board;
                gameMenu.Game.Director.UserSettings.Boards.Current = board;
            }
            UpdateAbilityIcon(def.ability);
        }
        else
        {
            boardDisplay.SetActive(false);
            adDisplay.SetActive(true);
            UpdateAbilityIcon(SpecialAbility.None);
        }
    }

    void WatchVideoButton(UIEvent e)
    {
        gameMenu.Game.Director.AdProviderManager.ShowBoardTabVideo();
    }

    void PreviewButtonClicked(UIEvent e)
    {
    }

    /// <summary>
    /// Because this returns false, the preview button stays hidden and the description box depends
    /// only on the remaining conditions.
    /// </summary>
    bool IsPreviewAvailableForCurrentBoard()
    {
        return false;
    }

    void UpdateButton()
    {
        if (scrollList.SelectedItem.BoardDefinition == null)
            return;
        
        Board board = director.UserSettings.Boards.GetEntityFromDefinition(scrollList.SelectedItem.BoardDefinition);

        BoardDefinition boardDef = scrollList.SelectedItem.BoardDefinition;

        upgradeButton.UpdateBoard(board, boardDef);
        playButton.SetActive(board != null);

        bool isPreviewButtonShown = IsPreviewAvailableForCurrentBoard();

        previewButton.SetActive(board == null && isPreviewButtonShown);
        // The description box appears only for an unowned skateboard while there is no valid
        // Facebook session.
        descriptionBox.SetActive(!isPreviewButtonShown
            && board == null
            && !gameMenu.Game.Director.FacebookClient.IsSessionValid
            && boardDef.boardClass == BoardDefinition.BoardClass.Skateboard);
    }

    private void HandleUpgradeButtonUpgradeClicked(MainMenuBoardsUpgradeButton obj)
    {
        // Further clicks are ignored until UpgradeBoard calls back and clears the flag.
        if (isUpgrading)
            return;
        isUpgrading = true;

        Board board = director.UserSettings.Boards.GetEntityFromDefinition(scrollList.SelectedItem.BoardDefinition);

        gameMenu.Game.Director.boardDatabase.UpgradeBoard(
            gameMenu.Game,
            board,
            (bool succed) =>
            {
                isUpgrading = false;
                if (succed)
                {
                    UpdateStats();
                    UpdateButton();

                    // The analytics entry reads the current board, which UpdateStats makes the
                    // selected board when that board is owned.
                    director.Analytics.LogBoardUpgrade(
                        director.UserSettings.Boards.Current.Definition.Name,
                        director.UserSettings.Boards.Current.Definition.boardType.Name,
                        director.UserSettings.Boards.Current.Definition.boardClass.ToString(),
                        director.UserSettings.Boards.Current.Level
                    );
                }
            });
    }

    void HandleUpgradeButtonBuyClicked(MainMenuBoardsUpgradeButton obj)
    {
        if (isBuying)
            return;
        isBuying = true;

        BoardDefinition boardDef = scrollList.SelectedItem.BoardDefinition;

        gameMenu.Game.Director.boardDatabase.BuyBoard(
            gameMenu.Game,
            boardDef,
            (bool succed) =>
            {
                isBuying = false;
                if (succed)
                {
                    UpdateButton();
                    // Character boards are refreshed before the stats, and the list is refocused
                    // on whichever board is current after the purchase.
                    UpdateCharacterBoards();
                    UpdateStats();
                    scrollList.RefreshBoards();
                    scrollList.FocusBoard(director.UserSettings.Boards.Current.Definition);

                    director.Analytics.LogBoardPurchased(
                        director.UserSettings.Boards.Current.Definition.Name,
                        director.UserSettings.Boards.Current.Definition.boardType.Name,
                        director.UserSettings.Boards.Current.Definition.boardClass.ToString()
                    );
                }
            });
    }

    void UpdateCharacterBoards()
    {
        GameStateMainMenu gameState = gameMenu.Game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
        gameState.UpdateCharacterBoards();
    }

    /// <summary>
    /// The sticker shows if at least one unowned board has in-app product info marked on sale.
    /// Owned boards are skipped, and with no configuration the sticker is hidden.
    /// </summary>
    public void UpdateSaleSticker()
    {
        Configuration config = gameMenu.Game.Director.ConfigurationManager.Config;

        if (config == null)
        {
            saleSticker.gameObject.SetActive(false);
            return;
        }

        var items = gameMenu.Game.Director.boardDatabase.entities;

        bool anyCharacterOnSale = false;
        for (int i = 0; i < items.Count; i++)
        {
            if (gameMenu.Game.Director.UserSettings.Boards.GetEntityFromDefinition(items[i]) != null)
            {
                continue;
            }

            InAppProductTactileInfo tInfo = config.FindInAppProductInfoFromPartialId(items[i].PartialIAPIdentifier);
            if (tInfo != null && tInfo.OnSale != null)
            {
                anyCharacterOnSale = true;
                break;
            }
        }

        saleSticker.gameObject.SetActive(anyCharacterOnSale);
    }

    /// <summary>
    /// Places the two labels on either side of the centre, using each other's printed width. For
    /// example, with padded widths of 0.4 and 0.6, label1 goes to x = -0.3 and label2 to x = 0.2.
    /// </summary>
    void CenterLabels(UILabel label1, UILabel label2)
    {
        Vector2 boundings1 = label1.font.CalculatePrintedSize(label1.text, label1.supportEncoding);
        boundings1.x *= label1.transform.localScale.x;

        Vector2 boundings2 = label2.font.CalculatePrintedSize(label2.text, label2.supportEncoding);
        boundings2.x *= label2.transform.localScale.x;
        // The second label's width is capped at its scaled line width, so long text cannot push
        // the first label further out.
        boundings2.x = Mathf.Min(boundings2.x, label2.lineWidth * label2.transform.localScale.x);

        boundings1.x += 0.05f; // Text Kerning
        boundings2.x += 0.05f; // Text Kerning

        var label1Pos = label1.transform.localPosition;
        var label2Pos = label2.transform.localPosition;
        label1Pos.x = -boundings2.x / 2f;
        label2Pos.x = boundings1.x / 2f;
        label1.transform.localPosition = label1Pos;
        label2.transform.localPosition = label2Pos;
    }
}
