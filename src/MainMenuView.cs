/*
 * Runs the main menu screen and keeps the score state of a single run. MainMenuView is wired up
 * once by Initialize, which subscribes it to game state, configuration, tournament, league, tab,
 * button and resume events. Show then re-syncs the pages to the current tab and picks a tab to
 * focus. TryShowAnyPopups chains popups so that later ones are skipped once one appears, and it
 * also starts the competition-results coroutines. The per-frame Update watches tournament and
 * league end times and the back key. GameSession adds up score, coins, streaks and grind bonuses,
 * scaling each award by ScoreMultiplier, and its Update must run every frame so grind bonuses time
 * out and pay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu controller. The tab index constants below must match the order of entries in tabs.tabs,
/// while ShowTab and SelectedTabName work with tab names such as "Tournament" and "Boards".
/// </summary>
public class MainMenuView : View, IGameView
{
    public MainMenuCharacters characters;
    public MainMenuCharactersTab charactersTab;
    
    public MainMenuBoards boards;
    
    public MainMenuShop shop;
    
    public MainMenuTournament tournament;
	public MainMenuLeague league;

    public MainMenuTabs rightMenu;
    
    /// <summary>
    /// Automatic instance creation is switched off in Initialize before the CurrencyBar instance is
    /// fetched and initialized.
    /// </summary>
    public Instantiator2 currencyBar;
    
    public MainMenuTabs tabs;
    public PlayButton playButton;
    public GameObject playButtonPivot;
    public GameObject loginButton;

    private Game game;
    private GameMenu gameMenu;
    /// <summary>
    /// Time.time of the previous tab change, used to detect fast tab switching. It starts at -1, so
    /// the first change is treated as slow: at Time.time 0.2 the gap is 1.2, which is not under
    /// 0.5.
    /// </summary>
    private float lastTabClickedTimeStamp;
    /// <summary>
    /// Static flag shared across the game. It is set true when TryShowAnyPopups runs and false on
    /// Initialize and when play is pressed.
    /// </summary>
    public static bool IsMainMenuActive = false;

    /// <summary>
    /// Blocks repeated play presses while the Boards-tab camera fade runs. It is set only on that
    /// path and cleared by DelayedPlay and by Show.
    /// </summary>
    private bool isPlayclicked = false;
    /// <summary>
    /// Latches that make each expired competition request fresh data once, not every frame. Each is
    /// cleared once an end time in the future is seen.
    /// </summary>
    private bool tournamentEnded = false;
    private bool leagueEnded = false;

    private const int EVENT_TAB = 4;
    private const int DAILY_EVENT_TAB = 6;
    private const int TOURNAMENT_TAB = 0;
    private const int LEAGUE_TAB = 5;
    private const int CHARACTER_TAB = 3;

    /// <summary>
    /// Must run once before Show. The sub-views are initialized before their events are subscribed.
    /// DisableFade stays true until the end of the first Show, so tab switches made before then
    /// skip the fade.
    /// </summary>
    public void Initialize(GameMenu gameMenu)
    {
        DeveloperMenuView.StaticInitialize();
        
        this.gameMenu = gameMenu;
        this.game = gameMenu.Game;
        game.CurrentStateChanged += HandleGameCurrentStateChanged;

        characters.Initialize(gameMenu.Game);
        charactersTab.Initialize(gameMenu.Game);
        boards.Initialize(this.gameMenu);
        shop.Initialize(game);
        
        tournament.Initialize(game);
        tournament.EquipButtonClicked += HandleSkateboardEquipButtonClicked;
		
        league.Initialize(game);
        league.EquipButtonClicked += HandleScooterEquipButtonClicked;
        
        playButton.Initialize(game);
        playButton.PlayClicked += PlayClicked;
        playButton.ScooterMustBeEquipped += HandleScooterEquipButtonClicked;
        playButton.SkateboardMustBeEquipped += HandleSkateboardEquipButtonClicked;

        currencyBar.DisableAutomaticInstanceCreation = true;
        currencyBar.GetInstanceAs<CurrencyBar>().Initialize(game, game.Director.UserSettings.Currency, gameMenu.OverlayViews, false);
		
        characters.CharacterUpdated += HandleCharactersCharacterUpdated;
        game.Director.ConfigurationManager.ConfigurationUpdated += HandleConfigurationUpdated;

        rightMenu.InitializePages(game);
        // The tournament tab starts selected, and the event tab hidden flags are set before
        // tabs.InitializePages runs.
        tabs.SelectedTab = TOURNAMENT_TAB;
        tabs.tabs[EVENT_TAB].hidden = ShouldHideEventTab();
        tabs.tabs[DAILY_EVENT_TAB].hidden = ShouldHideDailyEventTab();
        tabs.InitializePages(game);
        rightMenu.SelectedTab = 0;
        tabs.DisableFade = true;
        tabs.TabChanged += HandleTabsTabChanged;
		
        boards.BuyButtonClicked += BoardsBuyButtonClicked;

        game.Director.TournamentManager.LastTournamentDataAvailable += HandleLastTournamentDataAvailable;
		
        game.Director.LeagueManager.LastLeagueDataAvailable += HandleLastLeagueDataAvailable;

        TabToFocus = null;
        ActivityManager.onResumeEvent += ApplicationWillEnterForeground;

        lastTabClickedTimeStamp = -1f;
        IsMainMenuActive = false;
        // Runs last because the handlers it installs read charactersTab and the tab buttons, which
        // were initialized above.
        InitializeTabButtons();
        
    }

    bool ShouldHideEventTab()
    {
        return true;
    }

    bool ShouldHideDailyEventTab()
    {
        return !game.Director.ConfigurationManager.Config.EnableSpecialEvent;
    }
	
    /// <summary>
    /// Recomputes the visibility of both event tabs after a configuration change. Selection moves
    /// to Tournament only when a tab goes from visible to hidden; a tab that becomes visible leaves
    /// the selection alone.
    /// </summary>
    void HandleConfigurationUpdated(Configuration obj)
    {
        var wasEventTabActive = !tabs.tabs[EVENT_TAB].hidden;
        tabs.SetTabHidden(EVENT_TAB, ShouldHideEventTab());
        if (wasEventTabActive && tabs.tabs[EVENT_TAB].hidden)
        {
            // the event tab was turned off. switch to the first tab.
            tabs.ShowTab("Tournament");
        }
        
        var wasDailyEventTabActive = !tabs.tabs[DAILY_EVENT_TAB].hidden;
        tabs.SetTabHidden(DAILY_EVENT_TAB, ShouldHideDailyEventTab());
        if (wasDailyEventTabActive && tabs.tabs[DAILY_EVENT_TAB].hidden)
        {
            // the daily event tab was turned off. switch to the first tab.
            tabs.ShowTab("Tournament");
        }

        boards.UpdateSaleSticker();
    }
    
    void HandleCharactersCharacterUpdated(CharacterDefinition obj)
    {
        tabs.ShowTab("Characters");
    }

    /// <summary>
    /// Results are shown straight away only while in the main menu. TryShowAnyPopups and the resume
    /// handler also start the same coroutine later.
    /// </summary>
    private void HandleLastTournamentDataAvailable()
    {
        if (game.CurrentState == Game.State.MainMenu)
        {
            FiberCtrl.Pool.Run(ShowWeeklyTournamentEnded());
        }
    }
	
    private void HandleLastLeagueDataAvailable()
    {
        if (game.CurrentState == Game.State.MainMenu)
        {
            FiberCtrl.Pool.Run(ShowLeagueEnded());
        }
    }

    /// <summary>
    /// Also called directly by Show to re-sync the right menu, play button and camera without a tab
    /// change. Event tabs map to right menu page 2, Boards to 1 and all other tabs to 0.
    /// </summary>
    private void HandleTabsTabChanged(MainMenuTabs tabs)
    {
        var boardsTabSelected = tabs.SelectedTabName == "Boards";
        var eventTabSelected = tabs.SelectedTabName == "Event" || tabs.SelectedTabName == "DailyEvent";
        
        rightMenu.SelectedTab = eventTabSelected ? 2 : boardsTabSelected ? 1 : 0;

        // The play button is hidden on both event tabs.
        playButtonPivot.gameObject.SetActive(!eventTabSelected);

        if (boardsTabSelected)
        {
            game.StartEnvironment.FadeToCamera(this.game.StartEnvironment.BoardCamera);
        }
        else if (eventTabSelected)
        {
            game.StartEnvironment.FadeToCamera(this.game.StartEnvironment.EventCamera);
        }
        else
        {
            game.StartEnvironment.FadeToCamera(this.game.StartEnvironment.IdleCamera);
        }

        // Example: the previous change at Time.time 10.0 and this one at 10.3 give a gap of 0.3,
        // which fires the event with 1. A gap of 0.5 or more fires it with 0 and the extra true
        // flag.
        if (Time.time - lastTabClickedTimeStamp < 0.5f)
        {
            game.Director.GameEventManager.FireEvent(GameEventType.SwitchMainMenuTabFast, 1);
        }
        else
        {
            game.Director.GameEventManager.FireEvent(GameEventType.SwitchMainMenuTabFast, 0, true);
        }
        lastTabClickedTimeStamp = Time.time;
    }
    
    /// <summary>
    /// Tab name requested by other code. Show consumes it once and then clears it.
    /// </summary>
    public string TabToFocus { get; set; }
    
    public bool ShouldShowEventTab()
    {
        return false;
    }
    
    /// <summary>
    /// The focus choice, in order: TabToFocus wins; otherwise, on later visits only, a player whose
    /// best character rank is 2 or more is sent to the Shop if any powerup is locked, else to
    /// Tournament. With rank 1 the current tab stays.
    /// </summary>
    public void Show(bool isFirstTime)
    {
        playButton.Refresh();
        characters.Refresh();
        HandleTabsTabChanged(tabs);
        // The selected page is refreshed as when its tab is picked, since the menu comes back to
        // it after a run.
        tabs.tabs[tabs.SelectedTab].page.SendMessage("TabShown", SendMessageOptions.DontRequireReceiver);
        isPlayclicked = false;
		
        ShowTokenPrizes();

        if (!string.IsNullOrEmpty(TabToFocus))
        {
            tabs.ShowTab(TabToFocus);
            TabToFocus = null;
        }
        else if (!isFirstTime)
        {
            var maximumRank = game.Director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(game.Director.rankDatabase);
            if (maximumRank >= 2)
            {
                if (game.Director.UserSettings.Powerups.IsAnyPowerupsLocked())
                {
                    var shop = tabs.GetTab<MainMenuShop>();
                    // The shop is prepared to focus powerups before its tab is shown.
                    shop.PrepareFocusOnPowerus();
                    tabs.ShowTab("Shop");
                }
                else
                {
                    tabs.ShowTab("Tournament");
                }
            }
        }

        // Turned on only after the focus switch above, so that switch happens without a fade.
        tabs.DisableFade = false;
        
        HandleFacebookLogin();
        tabs.tabs[DAILY_EVENT_TAB].button.badge.SetActive(game.Director.UserSettings.DailyEvent.NeedBadge);
    }

    /// <summary>
    /// The return value reports whether an interstitial path was taken, not whether a popup
    /// appeared. On the first visit the start-session interstitial runs and true is returned. On
    /// later visits true is returned only when no popup or video was shown, so the post-level
    /// interstitial ran; if any popup showed, false is returned.
    /// </summary>
    public bool TryShowAnyPopups(bool isFirstTime)
    {
        IsMainMenuActive = true;
        bool showedPostLevelInterstitial = false;
        var showedAPopup = ShowLoginBonus();
		
        if (!showedAPopup && !isFirstTime)
        {
            // Short-circuit order: the review prompt, then the login nag, then the starter pack.
            // Each later one is tried only if the earlier ones showed nothing.
            showedAPopup = ShowAskForReview() || ShowNagScreen() || ShowStarterPack();

            if (!showedAPopup)
            {
                showedAPopup = gameMenu.Game.Director.AdProviderManager.ShowBestDistanceVideo();
                if (!showedAPopup)
                {
                    ShowPostLevelInterstitial();
                    showedPostLevelInterstitial = true;
                }
            }
        }
        // Both result coroutines are started in every case; each waits until no overlay view is
        // active before showing anything.
        FiberCtrl.Pool.Run(ShowWeeklyTournamentEnded());
        
		FiberCtrl.Pool.Run(ShowLeagueEnded());

        if (isFirstTime)
        {
            ShowStartSessionInterstitial();
            showedPostLevelInterstitial = true;
        }

        game.Director.EnsureLoggedInItemsAreGiven(game.Director.FacebookClient.IsSessionValid);
        
        //ufo board
        if (SystemInfoHelper.Manufacturer != null && SystemInfoHelper.Manufacturer.IndexOf("sony", StringComparison.OrdinalIgnoreCase) != -1)
        {
            BoardDefinition ufoBoard = game.Director.boardDatabase.FindBoardDefinitionWithPartialInAppId("ufo_board");
            if (game.Director.UserSettings.Boards.GetEntityFromDefinition(ufoBoard) == null)
            {
                game.Director.UserSettings.Boards.Current = game.Director.UserSettings.Boards.Create(ufoBoard);
                boards.CheckForBoardReload();
                game.Director.UserSettings.Save();
                
                game.GameMenu.OverlayViews.ShowView<MessageBoxView>().ShowMessage(Language.Get("SONY_DEVICE_PRIZE_TEXT"), Language.Get("OK_BTN"), null);
            }
        }

        return showedPostLevelInterstitial;
    }

    /// <summary>
    /// The start-session interstitial runs on every resume. The login bonus and competition results
    /// run only if the game is in the main menu; the bonus result is ignored here.
    /// </summary>
    void ApplicationWillEnterForeground()
    {
        ShowStartSessionInterstitial();
        if (game.CurrentState == Game.State.MainMenu)
        {
            ShowLoginBonus();
            FiberCtrl.Pool.Run(ShowWeeklyTournamentEnded());
            FiberCtrl.Pool.Run(ShowLeagueEnded());
        }
    }

    /// <summary>
    /// Remote notification registration happens only when fading out, while controller input groups
    /// are refreshed after fades in either direction.
    /// </summary>
    protected override void OnFadeDone(IViewFadeDirection direction)
    {
        if (direction == IViewFadeDirection.Out)
        {
            game.Director.RegisterForRemoteNotifications();
        }
        ControllerInputManager.Instance.RefreshGroups();
    }
	
    /// <summary>
    /// The login button is visible only while there is no valid session.
    /// </summary>
    void HandleFacebookLogin()
    {
        loginButton.SetActive(!game.Director.FacebookClient.IsSessionValid);
    }

    /// <summary>
    /// The login handler is subscribed while the game is in the MainMenu state and removed
    /// otherwise. In C#, removing a handler that is not subscribed has no effect.
    /// </summary>
    void HandleGameCurrentStateChanged(Game game)
    {
        var isActive = game.CurrentState == Game.State.MainMenu;
        if (isActive)
        {
            game.Director.FacebookClient.FacebookLogin += HandleFacebookLogin;
        }
        else
        {
            game.Director.FacebookClient.FacebookLogin -= HandleFacebookLogin;
        }
    } 
	
    /// <summary>
    /// From the Boards tab the camera first fades back to idle through DelayedPlay, with
    /// isPlayclicked blocking repeats until the state changes. From any other tab the state
    /// switches to Playing immediately.
    /// </summary>
    void PlayClicked()
    {
        if (isPlayclicked)
        {
            return;
        }
        IsMainMenuActive = false;

        if (tabs.SelectedTabName == "Boards")
        {
            boards.CheckForBoardReload();
            isPlayclicked = true;
            var mainMenuState = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
            mainMenuState.FocusCharacter(game.Director.UserSettings.Characters.Current);
            game.GameMenu.MainViews.ClearViews();
            FiberCtrl.Pool.Run(DelayedPlay());
        }
        else
        {
            game.CurrentState = Game.State.Playing;
        }
    }

    /// <summary>
    /// Checked only with a valid session and cloud user. Example: once UtcEndTime has passed, the
    /// first frame sets the latch and requests new tournament data; later frames do nothing until
    /// data with a future end time clears the latch.
    /// </summary>
    private void UpdateTournament()
    {
        if (game.Director.FacebookClient.IsSessionValid && game.Director.CloudClient.HasValidUser)
        {
            // check for end of tournament
            var timeRemaining = game.Director.TournamentManager.ActiveTournament.UtcEndTime - DateTime.UtcNow;
            if (timeRemaining.TotalSeconds <= 0.0 && !tournamentEnded)
            {
                // tournament finished. request new tournament data
                tournamentEnded = true;
                FiberCtrl.Pool.Run( game.Director.TournamentManager.UpdateActiveTournamentCr() );
            }
            else if (timeRemaining.TotalSeconds > 0.0)
            {
                // a new tournament must have begun
                tournamentEnded = false;
            }
        }
	}
	
    /// <summary>
    /// Same latch pattern as UpdateTournament, but gated on the active league being valid instead
    /// of on login.
    /// </summary>
    private void UpdateLeague()
    {
        if (game.Director.LeagueManager.ActiveLeague.IsValid)
        {
            var timeRemaining = game.Director.LeagueManager.ActiveLeague.UtcEndTime - DateTime.UtcNow;
            if (timeRemaining.TotalSeconds <= 0.0 && !leagueEnded)
            {
                // league finished. request new league data
                leagueEnded = true;
                FiberCtrl.Pool.Run(game.Director.LeagueManager.UpdateActiveLeagueCr());
            }
            else if (timeRemaining.TotalSeconds > 0.0)
            {
                // a new league competition must have begun
                leagueEnded = false;
            }
        }
        

    }

    /// <summary>
    /// Per-frame poll. It does nothing outside play mode.
    /// </summary>
    void Update()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        UpdateTournament();
        UpdateLeague();

        // Escape or joystick button 1 asks to quit, but only when no overlay view is shown.
        if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown("joystick button 1")) && gameMenu.OverlayViews.NoViewShown)
        {
            FiberCtrl.Pool.Run(ReallyQuit());
        }
    }

    /// <summary>
    /// Waits frame by frame for the message box to finish. ExitCode 0 is taken as the first button,
    /// the quit label passed as button0; any other code leaves the game running.
    /// </summary>
    private IEnumerator ReallyQuit()
    {
        var message = Language.Get("QUIT_QUESTION");
        var button0 = Language.Get("QUIT_BTN");
        var button1 = Language.Get("CANCEL_BTN");

        var view = gameMenu.OverlayViews.PushView<MessageBoxView>();
        view.ShowMessage(message, button0, button1);
        while (!view.Finished)
        {
            yield return null;
        }

        if (view.ExitCode == 0)
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// The state switches to Playing only after the idle camera fade coroutine completes.
    /// </summary>
    private IEnumerator DelayedPlay()
    {
        yield return game.StartEnvironment.FadeCamera( game.StartEnvironment.IdleCamera );
        game.CurrentState = Game.State.Playing;
        isPlayclicked = false;
    }

    /// <summary>
    /// Presses are ignored while a login is already in progress, so only one login coroutine runs
    /// at a time.
    /// </summary>
    public void FacebookLoginClicked(UIEvent e)
    {
        if (this.game.Director.FacebookClient.LoginInProgress)
        {
            return;
        }
        FiberCtrl.Pool.Run(FacebookUtils.EnsureLoggedInAndUserRegistered(this.game, this.game.Director.FacebookClient, this.game.Director.CloudClient));
    }

    /// <summary>
    /// The Shop tab is shown first, then its SuperBox section is expanded.
    /// </summary>
    void BoardsBuyButtonClicked()
    {
        tabs.ShowTab("Shop");
        shop.ExpandShopItemType(ShopItemType.SuperBox);
    }

    void SettingsButtonClicked(UIEvent e)
    {
        game.GameMenu.OverlayViews.ShowView<SettingsView>().Show(game);
    }

    #region IGameView implementation
    /// <summary>
    /// The menu never reports itself finished.
    /// </summary>
    public bool Finished
    {
        get
        {
            return false;
        }
    }
    #endregion

    bool ShowLoginBonus()
    {
        // Because of short-circuiting, MarkLogin is called only when a session is valid.
        if (game.Director.FacebookClient.IsSessionValid && game.Director.DailyLoginManager.MarkLogin())
        {
            game.GameMenu.OverlayViews.PushView<DailyLoginBonusView>().Show(1);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only logged-out players are nagged. The limits come from the current configuration on every
    /// call.
    /// </summary>
    public bool ShowNagScreen()
    {
		if (game.Director.FacebookClient.IsSessionValid) return false;
		
        var config = game.Director.ConfigurationManager.Config;

        var shouldShowNagScreen = game.Director.FacebookLoginNagManager.MarkRun (config.LoginNagEveryNthRun,
                                                                                 config.LoginNagMinInterval,
		                                                                         config.LoginNagMaxTimes);
        if (shouldShowNagScreen)
        {
            game.GameMenu.OverlayViews.PushView<LoginNagView>().Show();
            return true;
        }

        return false;
    }

    public void ShowPostLevelInterstitial()
    {
        if (game.Director.AdProviderManager == null) return;
        var highestRank = game.Director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(game.Director.rankDatabase);
        // The highest rank plus one is passed; for example, a best rank of 0 sends 1. The
        // shown/not-shown result is discarded.
        FiberCtrl.Pool.Run(game.Director.AdProviderManager.ShowSceneTransitionsInterstitial(highestRank + 1, didShow => { }));
    }

    public void ShowStartSessionInterstitial()
    {
        if (game.Director.AdProviderManager == null) return;
        var highestRank = game.Director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(game.Director.rankDatabase);
        FiberCtrl.Pool.Run(game.Director.AdProviderManager.ShowStartSessionInterstitial(highestRank + 1, didShow => { }));
    }

    /// <summary>
    /// Whatever MarkRun returns decides whether this counts as a shown popup in TryShowAnyPopups.
    /// </summary>
    public bool ShowAskForReview()
    {
        return game.Director.ReviewManager.MarkRun();
    }

    /// <summary>
    /// Placement is the 1-based position of the player's entry in Scores. Example: if the player is
    /// the third entry, placement is 3 and prize index 2, from the tier chosen by the total number
    /// of entries. The last tournament is cleared after the scan even if the player is not found,
    /// but left as is when the user is invalid or there are no scores.
    /// </summary>
    public IEnumerator ShowWeeklyTournamentEnded()
    {
        while (game.GameMenu.OverlayViews.ActiveView != null)
        {
            yield return null;
        }

        int placement = 1;

        if (game.Director.CloudClient.HasValidUser && game.Director.TournamentManager.LastTournament.Scores.Count > 0)
        {
            foreach (var score in game.Director.TournamentManager.LastTournament.Scores)
            {
                if (score.UserId == game.Director.CloudClient.CachedMe.CloudId)
                {
                    var tier = game.Director.ConfigurationManager.Config.TournamentPrizes.GetPrizeTier(game.Director.TournamentManager.LastTournament.Scores.Count);
                    var prize = tier.GetPlacementPrize(placement - 1);
                    game.GameMenu.OverlayViews.PushView<TournamentEndedView>().Show(score.Score, placement, TournamentEndedView.GameMode.Tournament, prize);
                    break;
                }
                placement++;
            }

            game.Director.TournamentManager.ClearLastTournament();
        }
    }
    
    /// <summary>
    /// Works like ShowWeeklyTournamentEnded, but finds the player through IsOwnScore, needs no
    /// cloud user check, and picks the prize list by LeagueType.
    /// </summary>
    public IEnumerator ShowLeagueEnded()
    {
        while (game.GameMenu.OverlayViews.ActiveView != null)
        {
            yield return null;
        }

        int placement = 1;
        
        if (game.Director.LeagueManager.LastLeague.Scores.Count > 0)
        {
            foreach (var score in game.Director.LeagueManager.LastLeague.Scores)
            {
                if (game.Director.LeagueManager.IsOwnScore(score))
                {
					
                    CompetitionPlacementPrize prize = null;
					
					var league = game.Director.LeagueManager.LastLeague;
					
					// A LeagueType outside the LeaguePrizes range gives a null prize list, so the
					// results view is still shown but with a null prize.
					var prizes = ((int)league.LeagueType >= 0 && (int)league.LeagueType < game.Director.ConfigurationManager.Config.LeaguePrizes.Count)
						? game.Director.ConfigurationManager.Config.LeaguePrizes [(int)league.LeagueType] : null;
					
					if ( prizes != null )
					{
						CompetitionPrizeTier tier = prizes.GetPrizeTier( league.Scores.Count );
						prize = tier.GetPlacementPrize(placement - 1);
					}
					
                    game.GameMenu.OverlayViews.PushView<TournamentEndedView>().Show(score.Score, placement, TournamentEndedView.GameMode.League, prize);
                    break;
                }
                placement++;
            }

            game.Director.LeagueManager.ClearLastLeague();
        }
    }

    /// <summary>
    /// Players with a pack number above 0 are skipped. The run counter is saved on every call.
    /// Example: with StarterPackNagEveryNth at 3, stored counts go 1, 2, then the third call
    /// reaches 3, shows the pack and stores 0. A setting of 1 or less shows it on every call.
    /// </summary>
    bool ShowStarterPack()
    {
        if (game.Director.UserSettings.PackNumber > 0)
        {
            return false;
        }

        var runCounterKey = "StarterPackRunPrefs";
        var runCount = TactilePlayerPrefs.GetInt(runCounterKey, 0);
        runCount++;
        
        var showStarterPack = false;
        
        if (runCount >= game.Director.ConfigurationManager.Config.StarterPackNagEveryNth)
        {
            runCount = 0;
            showStarterPack = true;
        }
        TactilePlayerPrefs.SetInt(runCounterKey, runCount);
        
        if (showStarterPack)
        {
            gameMenu.OverlayViews.PushView<StarterPackView>().Show();
        }
        
        return showStarterPack;
    }
	
    private bool ShowTokenPrizes()
    {
        return game.Director.UserSettings.Tokens.CheckForPrizes(game);
    }


    /// <summary>
    /// Focuses the first board of the needed class; the scooter handler below does the same for
    /// scooters.
    /// </summary>
    private void HandleSkateboardEquipButtonClicked()
    {
        boards.BoardToFocus = game.Director.boardDatabase.GetFirstBoardOfClass(game.Director.UserSettings.Boards, BoardDefinition.BoardClass.Skateboard);
        ShowBoardsTab();
    }

    private void HandleScooterEquipButtonClicked()
    {
        boards.BoardToFocus = game.Director.boardDatabase.GetFirstBoardOfClass(game.Director.UserSettings.Boards, BoardDefinition.BoardClass.Scooter);
        ShowBoardsTab();
    }

    /// <summary>
    /// When Boards is already selected there is no tab switch, so the focus is applied directly
    /// through InvokeFocusBoard.
    /// </summary>
    private void ShowBoardsTab()
    {
        if (tabs.SelectedTabName != "Boards")
        {
            tabs.ShowTab("Boards");
        }
        else
        {
            boards.InvokeFocusBoard();
        }
    }
    
    /// <summary>
    /// Badge handlers are tied to each tab button's enable and disable, so a subscription exists
    /// only while the button is enabled. On enable, the handler is also called once to sync the
    /// badge with the current state.
    /// </summary>
    private void InitializeTabButtons()
    {
        // League tab
        tabs.tabs[LEAGUE_TAB].button.OnEnableHandler = () =>
        {
            game.Director.UserSettings.LeagueParticipationRewards.ClaimingChanged += HandleLeagueClaimingChanged;
            HandleLeagueClaimingChanged(game.Director.UserSettings.LeagueParticipationRewards);
        };
        tabs.tabs[LEAGUE_TAB].button.OnDisableHandler = () =>
        {
            game.Director.UserSettings.LeagueParticipationRewards.ClaimingChanged -= HandleLeagueClaimingChanged;
        };
        
        // Tournament tab
        tabs.tabs[TOURNAMENT_TAB].button.OnEnableHandler = () =>
        {
            game.Director.UserSettings.TournamentParticipationRewards.ClaimingChanged += HandleTournamentClaimingChanged;
            HandleTournamentClaimingChanged(game.Director.UserSettings.TournamentParticipationRewards);
        };
        tabs.tabs[TOURNAMENT_TAB].button.OnDisableHandler = () =>
        {
            game.Director.UserSettings.TournamentParticipationRewards.ClaimingChanged -= HandleTournamentClaimingChanged;
        };
        
        // Character tab
        tabs.tabs[CHARACTER_TAB].button.OnEnableHandler = () =>
        {
            charactersTab.outfitsButton.BadgeChanged += HandleOutfitsBadgeChanged;
            HandleOutfitsBadgeChanged(charactersTab.outfitsButton.badge.activeSelf);
        };
        tabs.tabs[CHARACTER_TAB].button.OnDisableHandler = () =>
        {
            charactersTab.outfitsButton.BadgeChanged -= HandleOutfitsBadgeChanged;
        };
    }

    private void HandleOutfitsBadgeChanged(bool obj)
    {
        tabs.tabs[CHARACTER_TAB].button.badge.SetActive(obj);
    }

    private void HandleLeagueClaimingChanged(ParticipationRewardManager obj)
    {
		tabs.tabs[LEAGUE_TAB].button.badge.SetActive(obj.IsThereAnythingThatNeedsClaiming());
    }

    /// <summary>
    /// The tournament badge also needs a valid login session; the league badge does not.
    /// </summary>
    private void HandleTournamentClaimingChanged(ParticipationRewardManager obj)
    {
		tabs.tabs[TOURNAMENT_TAB].button.badge.SetActive(obj.IsThereAnythingThatNeedsClaiming() && game.Director.FacebookClient.IsSessionValid);
	}
}
/// <summary>
/// Score state of one run. Point awards are multiplied by ScoreMultiplier when they are added, so
/// the multiplier in effect at award time counts.
/// </summary>
public class GameSession
    {
        public enum GameDeathType
        {
            None,
            Stumble,
            Falling,
            Spycam,
            Drone,
            Missile,
            Drowning
        }

        public delegate void GrindBonusCompleteHandler(GameSession session, int grindScore);
        public delegate void StreakCompleteHandler(GameSession session, int bonusPoints, bool isCoinStreak);
        public delegate void GameSessionHandler(GameSession session);

        /// <summary>
        /// grindBonusTimer counts time since the last grind and is reset by every GiveGrind.
        /// grindBonusDuration counts how long the current grind chain has run and raises the bonus
        /// rate.
        /// </summary>
        private float grindBonusTimer;
        private float grindBonusDuration;
        private bool grindBonusActive;
        
        public event GrindBonusCompleteHandler GrindBonusCompleted;
        public event GameSessionHandler GrindBonusActiveChanged;
        public event StreakCompleteHandler StreakCompleted;
        public float CameraDistance { get; set; }
        public float SkateDistance { get; set; }
        public float Score { get; set; }
        public float StreakScore { get; private set; }
        public float GrindScore { get; private set; }
        public int Coins { get; set; }
        public int StreakCoins { get; set; }
        public int RunId { get; set; }
        public float CurrentGrindBonus { get; set; }

        public GameSessionSuperSkate SuperSkate { get; set; }
        public int ScoreMultiplier { get; set; }
        public float TimePlayed { get; set; }
        public GameDeathType DeathType { get; private set; }
        public Vector2 DeathPosition { get; private set; }
        public int FinalScoreAfterGameOverView { get; set; }
        public int ContinuesUsed { get; set; }
        
        /// <summary>
        /// Setting true restarts the timer even when the bonus is already active, which extends the
        /// payout window. The change event fires only on a real change.
        /// </summary>
        public bool GrindBonusActive
        {
            get
            {
                return grindBonusActive;
            }
            set
            {
                if (value)
                {
                    // reset the timer whenever it is set to active
                    grindBonusTimer = 0;
                }
                
                if (grindBonusActive == value)
                {
                    return;
                }
                
                grindBonusActive = value;
                if (GrindBonusActiveChanged != null) GrindBonusActiveChanged(this);
            }
        }
        /// <summary>
        /// The first cause of death wins until ResetDeathType or Reset. The z coordinate is
        /// dropped.
        /// </summary>
        public void TrySetDeathType(GameSession.GameDeathType deathType, Vector3 gamePlayerPosition)
        {
            if (DeathType == GameDeathType.None)
            {
                DeathType = deathType;
                DeathPosition = new Vector2(gamePlayerPosition.x, gamePlayerPosition.y);
            }
        }

        public void ResetDeathType()
        {
            DeathType = GameDeathType.None;
            DeathPosition = Vector2.zero;
        }

        public float TimeScaleDistance
        {
            get { return SkateDistance - TimeScaleReferenceDistance; }
        }
        public float TimeScaleReferenceDistance { get; set; }
        public Dictionary<PowerupType, int> PowerupsPickedUp { get; private set; }
        public int StreakScoreMultiplier { get; set; }
        public float TimeScale { get; set; }
		
        public int CoinStreaksMissed { get; set; }

        /// <summary>
        /// SuperSkate must exist before Reset, because Reset calls SuperSkate.Reset.
        /// </summary>
        public GameSession()
        {
            SuperSkate = new GameSessionSuperSkate();
            Reset();
        }

        /// <summary>
        /// A new PowerupsPickedUp dictionary is made on each reset. RunId and ContinuesUsed are not
        /// touched here.
        /// </summary>
        public void Reset()
        {
            DeathType = GameDeathType.None;
            Score = 0;
            Coins = 0;
            StreakCoins = 0;
            StreakScore = 0;
            GrindScore = 0;
            grindBonusTimer = 0;
            grindBonusActive = false;

            ScoreMultiplier = 1;
            TimePlayed = 0;
            TimeScale = 1.0f;
            PowerupsPickedUp = new Dictionary<PowerupType, int>();
            CameraDistance = 0;
            SkateDistance = 0;
            CurrentGrindBonus = 0;
            StreakScoreMultiplier = 1;
            SuperSkate.Reset();
            TimeScaleReferenceDistance = 0;
            FinalScoreAfterGameOverView = 0;
			CoinStreaksMissed = 0;
        }


        public void Update(GameSettings settings)
        {
            this.UpdateGrindScore(settings);
            TimePlayed += Time.deltaTime;
        }


        public void UpdateCameraDistance(float amount)
        {
            this.CameraDistance += amount;
        }

        public void UpdateSkateDistance(float amount)
        {
            this.SkateDistance += amount;
        }

        /// <summary>
        /// Non-coin example: count 13 with StreakScoreMultiplier 2 gives ceil(13 / 5.2) = ceil(2.5)
        /// = 3, times 2 = 6. This is added to StreakScore and Score, each times ScoreMultiplier,
        /// and the event reports 6 * ScoreMultiplier. A coin streak adds count to StreakCoins, not
        /// Coins, with no multiplier.
        /// </summary>
        public void GiveStreak(int count, bool isCoinStreak)
        {
            if (!isCoinStreak)
            {
                int streakScore = Mathf.CeilToInt(count / 5.2f) * StreakScoreMultiplier;
                GiveStreakScore(streakScore);
                GiveScore(streakScore);
                if (StreakCompleted != null)
                    StreakCompleted(this, streakScore * ScoreMultiplier, isCoinStreak);
            }
            else
            {
                StreakCoins += count;
                if (StreakCompleted != null)
                    StreakCompleted(this, count, isCoinStreak);
            }
        }

        /// <summary>
        /// The longer the chain has run, the more each grind is worth. Example: amount 10 after 2
        /// seconds of chain at 0.1 per second adds 10 * 1.2 = 12.
        /// </summary>
        public void GiveGrind(float amount, float grindBonusPctPerSecond)
        {
            CurrentGrindBonus += amount * (1 + grindBonusDuration * grindBonusPctPerSecond);
            GrindBonusActive = true;
        }

        /// <summary>
        /// Once the time since the last grind reaches GrindBonusTimeWindow, the bonus is rounded up
        /// and paid into GrindScore and Score, then the bonus and chain duration restart. Example:
        /// a bonus of 12.3 pays 13 before ScoreMultiplier.
        /// </summary>
        private void UpdateGrindScore(GameSettings settings)
        {
            if (!grindBonusActive)
                return;

            if (grindBonusTimer >= settings.GrindBonusTimeWindow)
            {
                GrindBonusActive = false;
                int grindScore = Mathf.CeilToInt(CurrentGrindBonus);
                GiveGrindScore(grindScore);
                GiveScore(grindScore);
                CurrentGrindBonus = 0;
                grindBonusDuration = 0;

                if (GrindBonusCompleted != null)
                    GrindBonusCompleted(this, grindScore);
            }
            else
            {
                grindBonusTimer += Time.deltaTime;
            }
            grindBonusDuration += Time.deltaTime;
        }

        public void GiveScore(int score)
        {
            this.Score += score * ScoreMultiplier;
        }

        public void GiveStreakScore(int streakScore)
        {
            this.StreakScore += streakScore * ScoreMultiplier;
        }

        public void GiveGrindScore(int grindScore)
        {
            this.GrindScore += grindScore * ScoreMultiplier;
        }

        /// <summary>
        /// Adds rank percent to the score and rounds up. Example: 999 at rank 3 gives 999 * 1.03 =
        /// 1028.97, which becomes 1029.
        /// </summary>
        public void ApplyRank(int rank)
        {
            this.Score *= (1 + rank * 0.01f);
            this.Score = Mathf.CeilToInt(Score);
        }

        public int ScoreDisplayValue
        {
            get { return Mathf.CeilToInt(Score); }
        }

        /// <summary>
        /// One skate unit is two meters, rounded up. Example: 10.3 units is 20.6 meters, shown as
        /// 21, which SkateDistanceDisplay formats with an "m" suffix.
        /// </summary>
        public int SkateDistanceDisplayValue
        {
            get { return Mathf.CeilToInt(SkateToMeters(SkateDistance)); }
        }

        public string SkateDistanceDisplay
        {
            get { return String.Format("{0}m", Language.FormatNumber(SkateDistanceDisplayValue)); }
        }

        public float SkateToMeters(float skateUnits)
        {
            return skateUnits * 2;
        }

        /// <summary>
        /// Counts pickups per type. The first event carries a bit for the type, so type 3 sends 1
        /// &lt;&lt; 3 = 8.
        /// </summary>
        public void NotifyPowerupPickedUp(PowerupType powerup, Game game)
        {
            if (!PowerupsPickedUp.ContainsKey(powerup))
            {
                PowerupsPickedUp.Add(powerup, 0);
            }
            PowerupsPickedUp[powerup]++;

            game.Director.GameEventManager.FireEvent(GameEventType.PickupAllPowerups, 1 << (int)powerup, true);
            game.Director.GameEventManager.FireEvent(GameEventType.PickupAnyPowerup);
        }
    }
