/*
 * Decides when and where the game shows interstitial and rewarded video ads, on top of
 * AdProviderManagerBase. Public Show and IsAvailable wrappers turn game situations into location
 * strings. The base resolves those strings through the per-location provider lists defined here
 * and the providers that EnsureProvidersInitialized registers. Gating combines a grace period
 * after first install, a cooldown between interstitials, paying-user and rank checks, and counters
 * that fire a video only on every Nth qualifying event. That state lives in TactilePlayerPrefs
 * keys so it survives restarts, and the game is frozen and restored around ads through the
 * PauseGame and ResumeGame overrides.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Fiber = FiberCtrl;

public class AdProviderManager : AdProviderManagerBase
{
    /// <summary>
    /// Records the install time on every construction, but the setter only writes when no install
    /// time is stored yet. Later launches therefore keep the first value, and the ad grace period
    /// is measured from the first launch.
    /// </summary>
    public AdProviderManager(Game game) : base()
    {
        this.game = game;
        this.PersistedFirstInstallTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Location strings are keys into the priority dictionaries below and into the provider zone
    /// and placement maps built in EnsureProvidersInitialized, so renaming one means changing all
    /// of them together.
    /// </summary>
    public static string START_SESSION_LOCATION = "startSession";
    public static string SCENE_TRANSITIONS_LOCATION = "sceneTransitions";
    
    public static string FREE_COINS_LOCATION = "coins";
    public static string FREE_BOOST_LOCATION = "boost";
    public static string FREE_CONTINUE_LOCATION = "continue";



    /// <summary>
    /// These four locations make up inappPreviewLocations, and each is served only by AdColony in
    /// DefaultVideoLocationsPriority.
    /// </summary>
    public static string UFO_BOARD_LOCATION                  = "adc_ufo_board";
    public static string NINJA_BOARD_LOCATION                = "adc_ninja_board";
    public static string OLD_SCHOOL_BOARD_LOCATION           = "adc_old_school_board";
    public static string CLOUD_BUSTER_SCOOTER_LOCATION       = "adc_cloud_buster_scooter";

    /// <summary>
    /// These three locations are served only by NativeX, each with its own NativeX placement, and
    /// are shown by the automatic and board tab methods below.
    /// </summary>
    public static string BEST_DISTANCE_LOCATION              = "nx_best_distance";
    public static string STORE_CLOSED_LOCATION               = "nx_store_closed";
    public static string BOARD_TAB_LOCATION                  = "nx_board_tab";
    
    private Game game;
    
    private List<string> inappPreviewLocations = new List<string>
    {
        UFO_BOARD_LOCATION,
        NINJA_BOARD_LOCATION,
        OLD_SCHOOL_BOARD_LOCATION,
        CLOUD_BUSTER_SCOOTER_LOCATION
    };
    
    /// <summary>
    /// True only for the exact strings listed in inappPreviewLocations; any other string, including
    /// null, gives false.
    /// </summary>
    public bool IsInAppPreviewLocation(string location)
    {
        return inappPreviewLocations.IndexOf(location) != -1;
    }

    /// <summary>
    /// The free boost, coins and continue pairs below each bind a fixed location to the base
    /// IsVideoAvailable and ShowVideo, passing reportNotAvailable and the reward callback through
    /// unchanged.
    /// </summary>
    public bool IsFreeBoostVideoAvailable(bool reportNotAvailable)
    {
        return this.IsVideoAvailable(FREE_BOOST_LOCATION, reportNotAvailable: reportNotAvailable);
    }

    public IEnumerator ShowFreeBoostVideo(Action<int> rewardAmount)
    {
        return this.ShowVideo(FREE_BOOST_LOCATION, rewardAmount: rewardAmount);
    }

    public bool IsFreeCoinsVideoAvailable(bool reportNotAvailable)
    {
        return this.IsVideoAvailable(FREE_COINS_LOCATION, reportNotAvailable: reportNotAvailable);
    }

    public IEnumerator ShowFreeCoinsVideo(Action<int> rewardAmount)
    {
        return this.ShowVideo(FREE_COINS_LOCATION, rewardAmount: rewardAmount);
    }

    public bool IsFreeContinueVideoAvailable(bool reportNotAvailable)
    {
        return this.IsVideoAvailable(FREE_CONTINUE_LOCATION, reportNotAvailable: reportNotAvailable);
    }

    public IEnumerator ShowFreeContinueVideo(Action<int> rewardAmount)
    {
        return this.ShowVideo(FREE_CONTINUE_LOCATION, rewardAmount: rewardAmount);
    }

    /// <summary>
    /// Shows an interstitial only to a non-paying user whose rank has reached requiredRank, once
    /// the post-install grace period has passed and the cooldown since the last shown interstitial
    /// has run out.
    /// </summary>
    public IEnumerator ShowInterstitial(string location, int rank, int requiredRank, bool requireCached, Action<bool> didShowCallback)
    {
        // A rank below the threshold or a paying user reports false at once and ends the coroutine
        // without touching the cooldown timestamp.
        if (rank < requiredRank || this.Settings.PayingUser)
        {
            didShowCallback(false);
            yield break;
        }

        DateTime now = DateTime.UtcNow;

        if (this.AreAdsEnabled)
        { 
            // With a minimum of 120 seconds, a last show 150 seconds ago passes and one 60 seconds
            // ago does not. A stored time in the future, as after the device clock is set back,
            // also passes. With nothing stored, the time reads as DateTime.MinValue, so the first
            // interstitial passes.
            if ((now - this.PersistedLastInterstitialShown).TotalSeconds > Config.MinSecondsBetweenInterstitials ||
                now < this.PersistedLastInterstitialShown)
            {
                // The predicate handed to the base is true only while
                // MainMenuView.IsMainMenuActive is true when it is evaluated.
                yield return this.ShowInterstitial(location, requireCached, () =>
                {
                    if (!MainMenuView.IsMainMenuActive)
                    {
                        return false;
                    }

                    return true;
                }, (bool didShow) =>
                {
                    // The cooldown restarts only when an ad was actually shown, so a failed
                    // attempt leaves the next call free to try again.
                    if (didShow)
                    {
                        this.PersistedLastInterstitialShown = DateTime.UtcNow;
                    }
            
                    didShowCallback(didShow);
                });
            }
        }
    }

    /// <summary>
    /// Scene transitions use the general interstitial rank threshold and pass requireCached as
    /// true, unlike the start-session case.
    /// </summary>
    public IEnumerator ShowSceneTransitionsInterstitial(int rank, Action<bool> didShowCallback)
    {
        return this.ShowInterstitial(SCENE_TRANSITIONS_LOCATION, rank, Config.RankRequiredForInterstitials, true, didShowCallback);
    }

    public IEnumerator ShowStartSessionInterstitial(int rank, Action<bool> didShowCallback)
    {
        // The very first session never gets a start-session interstitial; it only clears the
        // persisted flag and reports false, so the interstitial is possible from the second
        // session onward.
        if (!this.PersistedIsFirstSession)
        {
            yield return this.ShowInterstitial(START_SESSION_LOCATION, rank, Config.RankRequiredForStartSessionInterstitials, false, didShowCallback);
        }
        else
        {
            this.PersistedIsFirstSession = false;
            didShowCallback(false);
        }
    }

    /// <summary>
    /// Each balance whose DisplayName is coins or bucks is added to Coins or Diamonds, and settings
    /// are saved after each credit; other names are ignored. Adding through these setters also
    /// raises the CurrencyManager change events.
    /// </summary>
    private void NativeXBalanceTransferred(NativeXCurrencyData data)
    {
        foreach (NativeXBalance balance in data.balances)
        {
            if (balance.DisplayName == "coins")
            {
                this.game.Director.UserSettings.Currency.Coins += balance.Amount;
                this.game.Director.UserSettings.Save();
            }

            if (balance.DisplayName == "bucks")
            {
                this.game.Director.UserSettings.Currency.Diamonds += balance.Amount;
                this.game.Director.UserSettings.Save();
            }
        }
    }

    /// <summary>
    /// Shared gate for the automatic NativeX locations: ads must be enabled, the user must not be
    /// paying, and the rank must be high enough.
    /// </summary>
    private bool ShouldShowNativeXAutomaticLocations()
    {
        if (!this.AreAdsEnabled)
        {
            return false;
        }

        if (this.game.Director.UserSettings.PayingUser)
        {
            return false;
        }

        // The highest character rank plus one must reach RankRequiredForNativeX; with a
        // requirement of 5, a best rank of 4 passes and 3 does not.
        int maxRank = this.game.Director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(this.game.Director.rankDatabase);

        if (maxRank + 1 < Config.RankRequiredForNativeX)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when it starts the best-distance video, and false in every case where
    /// nothing is shown.
    /// </summary>
    public bool ShowBestDistanceVideo()
    {
        if (!this.ShouldShowNativeXAutomaticLocations())
        {
            return false;
        }

        // Availability is checked before counting, so runs that end while no video is ready do not
        // advance the counter.
        if (!this.IsVideoAvailable(BEST_DISTANCE_LOCATION, reportNotAvailable: true))
        {
            return false;
        }

        // A missing session counts as not missed, and so does matching the best distance exactly,
        // because only a strictly lower distance is a miss.
        bool missedBestDistance = this.game.Session != null && 
            this.game.Session.SkateDistanceDisplayValue < this.game.Director.UserSettings.Stats.BestDistance;

        if (missedBestDistance)
        {
            // Counts consecutive missed records across restarts. With a frequency of 3, the third
            // miss in a row shows the video and sets the counter back to 0, while any non-miss
            // resets it.
            this.PersistedDistanceRecordFail++;

            if (this.PersistedDistanceRecordFail >= Config.NativexBeatScoreFailFrequency)
            {
                this.PersistedDistanceRecordFail = 0;

                // The video runs as its own fiber with an empty reward callback, so this method
                // returns before the ad ends.
                Fiber.Pool.Run(this.ShowVideo(
                    BEST_DISTANCE_LOCATION, 
                    rewardAmount: (int reward) => {}), 
                    false);
                return true;
            }
        }
        else
        {
            this.PersistedDistanceRecordFail = 0;
        }

        return false;
    }

    /// <summary>
    /// Counts store closings while the store-closed video is available and shows it every
    /// NativexBuyCurrencyViewFrequency closings. With a frequency of 4, the fourth, eighth and
    /// twelfth counted closings show it; only reaching the threshold resets the count.
    /// </summary>
    public void ShowStoreClosedVideo()
    {
        if (!this.ShouldShowNativeXAutomaticLocations())
        {
            return;
        }

        if (!this.IsVideoAvailable(STORE_CLOSED_LOCATION, reportNotAvailable: true))
        {
            return;
        }
        
        this.PersistedClosedCount++;

        if (this.PersistedClosedCount >= Config.NativexBuyCurrencyViewFrequency)
        {
            this.PersistedClosedCount = 0;

            Fiber.Pool.Run(this.ShowVideo(
                STORE_CLOSED_LOCATION, 
                rewardAmount: (int reward) => {}), 
                false);
        }
    }

    public bool IsBoardTabVideoAvailable(bool reportNotAvailable)
    {
        return this.IsVideoAvailable(BOARD_TAB_LOCATION, reportNotAvailable: reportNotAvailable);
    }

    /// <summary>
    /// Runs no rank, paying-user or availability check of its own; callers can use
    /// IsBoardTabVideoAvailable first.
    /// </summary>
    public void ShowBoardTabVideo()
    {
        Fiber.Pool.Run(this.ShowVideo(
           BOARD_TAB_LOCATION,
           rewardAmount: (int reward) => {}),
           false);
    }

    /// <summary>
    /// Every location named here yields 1, and any other location, including null, yields 0.
    /// </summary>
    protected override int GetRewardAmountForLocation(string location = null)
    {
        int rewardAmount = 0;

        if (location == FREE_COINS_LOCATION)
        {
            rewardAmount = 1;
        }
        else if (location == FREE_BOOST_LOCATION)
        {
            rewardAmount = 1;
        }
        else if (location == FREE_CONTINUE_LOCATION)
        {
            rewardAmount = 1;
        }
        else if (location == BEST_DISTANCE_LOCATION)
        {
            rewardAmount = 1;
        }
        else if (location == STORE_CLOSED_LOCATION)
        {
            rewardAmount = 1;
        }
        else if (location == BOARD_TAB_LOCATION)
        {
            rewardAmount = 1;
        }

        return rewardAmount;
    }

    /// <summary>
    /// Saves the time scale and paused flag before freezing them, so ResumeGame restores the
    /// earlier state, including a game that was already paused.
    /// </summary>
    protected override void PauseGame()
    {
        this.orgTimeScale = Time.timeScale;
        this.orgGamePaused = this.game.Paused;

        this.game.Paused = true;
        Time.timeScale = 0;
        this.game.MusicPlayer.Pause();
    }

    protected override void ResumeGame()
    {
        this.game.Paused = this.orgGamePaused;
        Time.timeScale = this.orgTimeScale;
        this.game.MusicPlayer.Resume();
    }

    /// <summary>
    /// Values ResumeGame restores if it runs before any PauseGame.
    /// </summary>
    private float orgTimeScale = 1;
    private bool orgGamePaused = false;

    /// <summary>
    /// Each access builds fresh collections, and every location gets its own copy of the shared
    /// provider list, so editing one location's list leaves the others untouched.
    /// </summary>
    protected override Dictionary<string, List<AdProvider>> DefaultInterstitialLocationsPriority
    {
        get {
            List<AdProvider> sharedProviderPriority = new List<AdProvider>()
            {
                AdProvider.AmazonAds,
                AdProvider.InMobi,
                AdProvider.Upsight,
                AdProvider.AdMob,
                AdProvider.ChartBoost,
                AdProvider.SupersonicAds,
                AdProvider.Applovin
            };

            Dictionary<string, List<AdProvider>> priority = new Dictionary<string, List<AdProvider>>()
            {
                { START_SESSION_LOCATION, new List<AdProvider>(sharedProviderPriority) },
                { SCENE_TRANSITIONS_LOCATION, new List<AdProvider>(sharedProviderPriority) },
            };

            return priority;
        }
    }

    /// <summary>
    /// The shared list covers the free reward locations; the preview locations list only AdColony
    /// and the automatic ones only NativeX.
    /// </summary>
    protected override Dictionary<string, List<AdProvider>> DefaultVideoLocationsPriority
    {
        get {
            List<AdProvider> sharedProviderPriority = new List<AdProvider>()
            {
                AdProvider.AdColony,
                AdProvider.Flurry,
                AdProvider.Applifier,
                AdProvider.Applovin,
                AdProvider.NativeX,
                AdProvider.Vungle
            };

            Dictionary<string, List<AdProvider>> priority = new Dictionary<string, List<AdProvider>>()
            {
                { FREE_BOOST_LOCATION, new List<AdProvider>(sharedProviderPriority) },
                { FREE_COINS_LOCATION, new List<AdProvider>(sharedProviderPriority) },
                { FREE_CONTINUE_LOCATION, new List<AdProvider>(sharedProviderPriority) },
                { UFO_BOARD_LOCATION, new List<AdProvider>()
                    {
                        AdProvider.AdColony
                    }
                },
                { NINJA_BOARD_LOCATION, new List<AdProvider>()
                    {
                        AdProvider.AdColony
                    }
                },
                { OLD_SCHOOL_BOARD_LOCATION, new List<AdProvider>()
                    {
                        AdProvider.AdColony
                    }
                },
                { CLOUD_BUSTER_SCOOTER_LOCATION, new List<AdProvider>()
                    {
                        AdProvider.AdColony
                    }
                },
                { BEST_DISTANCE_LOCATION, new List<AdProvider>()
                    {
                        AdProvider.NativeX
                    }
                },
                { STORE_CLOSED_LOCATION, new List<AdProvider>()
                    {
                        AdProvider.NativeX
                    }
                },
                { BOARD_TAB_LOCATION, new List<AdProvider>()
                    {
                        AdProvider.NativeX
                    }
                }
            };

            return priority;
        }
    }

    protected override AnalyticsBase Analytics
    {
        get {
            return this.game.Director.Analytics;
        }
    }

    protected override CloudClientBase CloudClient
    {
        get {
            return this.game.Director.CloudClient;
        }
    }

    /// <summary>
    /// True once more than MinSecondsBeforeFirstAd have passed since the stored install time, or
    /// when that time lies in the future after a clock change. With a limit of 3600, ads turn on
    /// just after one hour from first launch.
    /// </summary>
    public bool AreAdsEnabled
    {
        get
        {
            DateTime now = DateTime.UtcNow;
            return (now - this.PersistedFirstInstallTime).TotalSeconds > this.Config.MinSecondsBeforeFirstAd || 
                now < this.PersistedFirstInstallTime;
        }
    }

    /// <summary>
    /// These persisted values read TactilePlayerPrefs on every get and write straight back on every
    /// set, so an increment such as PersistedDistanceRecordFail++ is a read followed by a write.
    /// </summary>
    private int PersistedDistanceRecordFail {
        get
        {
            return TactilePlayerPrefs.GetInt("AdProviderManagerBestDistance", 0);
        }
        set
        {
            TactilePlayerPrefs.SetInt("AdProviderManagerBestDistance", value);
        }
    }

    private int PersistedClosedCount {
        get
        {
            return TactilePlayerPrefs.GetInt("AdProviderManagerCurrencyViewClosedCount", 0);
        }
        set
        {
            TactilePlayerPrefs.SetInt("AdProviderManagerCurrencyViewClosedCount", value);
        }
    }

    /// <summary>
    /// Dates round-trip through the fixed yyyy-MM-dd HH:mm:ss format, so fractions of a second are
    /// dropped; an empty stored value reads as DateTime.MinValue.
    /// </summary>
    private DateTime PersistedFirstInstallTime {
        get
        {
            string dateString = TactilePlayerPrefs.GetSecuredString("AdProviderManagerFirstInstallTime", string.Empty);

            if (dateString.Length > 0)
            {
                return DateTime.ParseExact(dateString, "yyyy-MM-dd HH:mm:ss", null);
            }

            return DateTime.MinValue;
        }
        set
        {
            // Write-once: assignments are ignored once the key exists.
            if (!TactilePlayerPrefs.HasKey("AdProviderManagerFirstInstallTime"))
            {
                TactilePlayerPrefs.SetSecuredString("AdProviderManagerFirstInstallTime", value.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
    }

    private DateTime PersistedLastInterstitialShown {
        get
        {
            string dateString = TactilePlayerPrefs.GetSecuredString("AdProviderManagerLastAdShown", string.Empty);

            if (dateString.Length > 0)
            {
                return DateTime.ParseExact(dateString, "yyyy-MM-dd HH:mm:ss", null);
            }

            return DateTime.MinValue;
        }
        set
        {
            TactilePlayerPrefs.SetSecuredString("AdProviderManagerLastAdShown", value.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    /// <summary>
    /// Defaults to true when unset, so a fresh install starts in its first session.
    /// </summary>
    private bool PersistedIsFirstSession
    {
        get
        {
            return TactilePlayerPrefs.GetBool("AdProviderManagerIsFirstSession", true);
        }
        set
        {
            TactilePlayerPrefs.SetBool("AdProviderManagerIsFirstSession", value);
        }
    }

    /// <summary>
    /// Config and Settings are read through the game's director on each access rather than held in
    /// fields.
    /// </summary>
    private Configuration Config
    {
        get
        {
            return this.game.Director.ConfigurationManager.Config;
        }
    }

    private UserSettingsManager Settings
    {
        get
        {
            return this.game.Director.UserSettings;
        }
    }

    /// <summary>
    /// Guards EnsureProvidersInitialized so providers are registered once; a second pass would add
    /// the same dictionary keys again, which Dictionary.Add rejects with an exception.
    /// </summary>
    private bool isInitialized = false;

    /// <summary>
    /// Paying users get no interstitial providers and no Kiip object, but the video providers are
    /// still registered. On a low-performance device, a non-paying user gets only ChartBoost for
    /// interstitials and no video providers. Each provider is added only when its key or ID
    /// constant is set.
    /// </summary>
    public void EnsureProvidersInitialized()
    {
        if (this.isInitialized)
        {
            return;
        }
        this.isInitialized = true;

        if (!this.Settings.PayingUser)
        {
            if (!SystemInfoHelper.IsLowPerformanceDevice())
            {
                if (!string.IsNullOrEmpty(Constants.KIIP_APP_KEY))
                {
                    new GameObject("Kiip", typeof(Kiip));
                    Kiip.init(Constants.KIIP_APP_KEY, Constants.KIIP_APP_SECRET);
                }
            }

            if (!string.IsNullOrEmpty(Constants.CHARTBOOST_APP_ID))
            {
                this.interstitialProviders.Add(
                    AdProvider.ChartBoost, 
                    new AdProviderChartboost(
                        Constants.CHARTBOOST_APP_ID, 
                        Constants.CHARTBOOST_APP_SIGNATURE,
                        new Dictionary<string, string>()
                        {
                            { START_SESSION_LOCATION, Constants.CHARTBOOST_START_SESSION },
                            { SCENE_TRANSITIONS_LOCATION, Constants.CHARTBOOST_SCENE_TRANSITIONS }
                        },
                        new AdProviderInputBlocker(this.game)
                    )
                );
            }

            if (!SystemInfoHelper.IsLowPerformanceDevice())
            {
                if (!string.IsNullOrEmpty(Constants.APPLOVIN_KEY))
                {
                    this.interstitialProviders.Add(AdProvider.Applovin, new AdProviderApplovinInter(Constants.APPLOVIN_KEY));
                }

                if (!string.IsNullOrEmpty(Constants.ADMOB_INTERSTITIAL_ID))
                {
                    this.interstitialProviders.Add(AdProvider.AdMob, new AdProviderAdMob(Constants.ADMOB_INTERSTITIAL_ID));
                }

                if (!string.IsNullOrEmpty(Constants.SUPERSONIC_APP_KEY))
                {
                    this.interstitialProviders.Add(AdProvider.SupersonicAds, new AdProviderSupersonicAdsInter(Constants.SUPERSONIC_APP_KEY));
                }

                if (!string.IsNullOrEmpty(Constants.INMOBI_PROPERTY_KEY))
                {
                    this.interstitialProviders.Add(AdProvider.InMobi, new AdProviderInMobi(Constants.INMOBI_PROPERTY_KEY));
                }

                if (!string.IsNullOrEmpty(Constants.UPSIGHT_APP_TOKEN))
                {
                    this.interstitialProviders.Add(AdProvider.Upsight, new AdProviderUpsight(Constants.UPSIGHT_APP_TOKEN, Constants.UPSIGHT_APP_SECRET,
                        new Dictionary<string, string>()
                        {
                            { START_SESSION_LOCATION, Constants.UPSIGHT_START_SESSION },
                            { SCENE_TRANSITIONS_LOCATION, Constants.UPSIGHT_SCENE_TRANSITIONS }
                        }));
                }
            }
        }

        if (!SystemInfoHelper.IsLowPerformanceDevice() && !string.IsNullOrEmpty(Constants.AD_COLONY_APP_ID))
        {
            // AdColony gets a zone for each of the three free reward locations, and the second
            // dictionary marks each of those zones true.
            this.videoProviders.Add(
                AdProvider.AdColony, 
                new AdProviderAdColony(
                    Constants.AD_COLONY_APP_ID,
                    new Dictionary<string, string>() {
                        { FREE_COINS_LOCATION, Constants.AD_COLONY_COINS_ZONE_ID },
                        { FREE_BOOST_LOCATION, Constants.AD_COLONY_BOOST_ZONE_ID },
                        { FREE_CONTINUE_LOCATION, Constants.AD_COLONY_CONTINUE_ZONE_ID },
                    },
                    new Dictionary<string, bool> {
                        { Constants.AD_COLONY_COINS_ZONE_ID, true },
                        { Constants.AD_COLONY_BOOST_ZONE_ID, true },
                        { Constants.AD_COLONY_CONTINUE_ZONE_ID, true }
                    }
                )
            );
        }

        if (!SystemInfoHelper.IsLowPerformanceDevice())
        {
            if (!string.IsNullOrEmpty(Constants.FLURRY_APP_KEY))
            {
                this.videoProviders.Add(AdProvider.Flurry, new AdProviderFlurry(Constants.FLURRY_APP_KEY, Constants.FLURRY_AD_SPACE));
            }

            if (!string.IsNullOrEmpty(Constants.APPLOVIN_KEY))
            {
                this.videoProviders.Add(AdProvider.Applovin, new AdProviderApplovinVideo(Constants.APPLOVIN_KEY));
                ((AdProviderApplovinVideo) this.videoProviders[AdProvider.Applovin]).blockAvailability = () =>
                {
                    // Applovin video reports itself unavailable while NativeX is caching. The
                    // check runs at call time, so registering Applovin before NativeX does not
                    // matter.
                    if (this.videoProviders.ContainsKey(AdProvider.NativeX))
                    {
                        return ((AdProviderNativeX) this.videoProviders[AdProvider.NativeX]).IsCaching();
                    }

                    return false;
                };
            }

            if (Constants.NATIVEX_APP_ID != 0)
            {
                // Free boost maps to two NativeX placements and every other location to one. The
                // currency-transfer handler and caching block are attached right after
                // registration.
                this.videoProviders.Add(AdProvider.NativeX, 
                    new AdProviderNativeX(Constants.NATIVEX_APP_ID, Constants.NATIVEX_PACKAGE_NAME, Constants.NATIVEX_APP_NAME,
                        new Dictionary<string, List<string>>()
                        {
                            { FREE_COINS_LOCATION, new List<string>() { Constants.NATIVEX_COINS_PLACEMENT } },
                            { FREE_BOOST_LOCATION, new List<string>() { Constants.NATIVEX_BOOSTS_PLACEMENT, Constants.NATIVEX_BOOSTS_ALTERNATIVE_PLACEMENT } },
                            { FREE_CONTINUE_LOCATION, new List<string>() { Constants.NATIVEX_CONTINUE_PLACEMENT } },
                            { BEST_DISTANCE_LOCATION, new List<string>() { Constants.NATIVEX_BEST_DISTANCE_PLACEMENT } },
                            { STORE_CLOSED_LOCATION, new List<string>() { Constants.NATIVEX_STORE_CLOSED_PLACEMENT } },
                            { BOARD_TAB_LOCATION, new List<string>() { Constants.NATIVEX_BOARD_TAB_PLACEMENT } }
                        }
                    )
                );

                ((AdProviderNativeX) this.videoProviders[AdProvider.NativeX]).balanceTransferredEvent += this.NativeXBalanceTransferred;
                ((AdProviderNativeX) this.videoProviders[AdProvider.NativeX]).blockCaching = () =>
                {
                    // NativeX caching is blocked while an Applovin video is showing, mirroring the
                    // Applovin rule above; without Applovin, nothing blocks it.
                    if (this.videoProviders.ContainsKey(AdProvider.Applovin))
                    {
                        return ((AdProviderApplovinVideo) this.videoProviders[AdProvider.Applovin]).IsShowing;
                    }

                    return false;
                };
            }
        }
    }
}
