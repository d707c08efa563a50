/*
 * Owns the game's databases and service managers, builds them in stages, and keeps the player's
 * data in sync with the cloud. The expected order is SetGame, LoadUserSettings,
 * InitializeUserSettings, InitializeMenuDependentManagers and then Initialize, because each stage
 * reads objects that the one before it creates. Cloud sync runs as a coroutine on one shared Fiber
 * and takes either a full path or a fast path. The syncCloudInProgress and
 * hasSyncedFullThisSession flags decide whether a run starts and which path it takes. Returning to
 * the foreground forces a new full sync and repeats push registration.
 */
using UnityEngine;
using Fibers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class GameDirector : MonoBehaviour 
{
	/// <summary>
	/// Key under which TactilePlayerPrefs stores InitialRemoteRegistrationCompleted, so that value
	/// lasts across launches, unlike the static per-session flag further down.
	/// </summary>
	const string PREFS_INITIAL_REMOTE_REGISTRATION_COMPLETED = "initialRemoteRegistrationCompleted";
	
	public MissionDatabase missionDatabase;
	public RankDatabase rankDatabase;
	public CharacterDatabase characterDatabase;
	public GameObject mainMenuCharacterPrefab;
	private SoundDatabase sounds;
	/// <summary>
	/// Loads the SoundDatabase resource on first read and initializes it with whatever game is held
	/// at that moment, which is null if SetGame has not run yet; later reads return the cached
	/// instance.
	/// </summary>
	public SoundDatabase Sounds {
		
		get 
		{ 
			if (sounds == null)
			{
				sounds = Resources.Load<SoundDatabase>("SoundDatabase");
				sounds.Initialize(this.game);
			}
			
			return sounds;
		}
	}
	public BoardDatabase boardDatabase;
	public BoostDatabase boostDatabase;
	public PetDatabase petDatabase;
	public ParticleEffectsDatabase ParticleEffects;
	public InterfaceSettings interfaceSettings;
	public MissionDatabase achievementsDatabase;
	public AbilityDatabase abilityDatabase;
	
	/// <summary>
	/// Set only through SetGame; InitializeAnalytics, the Sounds getter, the sync coroutines and
	/// EnsureLoggedInItemsAreGiven all dereference it.
	/// </summary>
	private Game game;
	
	private Analytics analytics;
	
	private FacebookClient facebookClient;
	private FacebookOpenGraphManager facebookOpenGraphManager;
	private FacebookLoginNagManager facebookLoginNagManager;
	private GameThrive gameThrive;
	private CloudClient cloudClient;
	private TournamentManager tournamentManager;
	private LeagueManager leagueManager;
	private ConfigurationManager configurationManager;
	private SpecialEventImageManager specialEventImageManager;
	private InAppPurchaseManager iapManager;
	private ReviewManager reviewManager;
	private AdProviderManager adProviderManager;
	private GameServiceClientBase gameServiceClient;
	private DailyLoginManager dailyLoginManager;
	private SuperSkateDatabase superSkateDatabase;
	
	public Game Game { get { return this.game; } }
	public Analytics Analytics { get { return this.analytics; } }
	public FacebookClient FacebookClient { get { return this.facebookClient; } }
	public FacebookOpenGraphManager FacebookOpenGraphManager { get { return this.facebookOpenGraphManager; } }
	public FacebookLoginNagManager FacebookLoginNagManager { get { return this.facebookLoginNagManager; } }
	public GameThrive GameThrive { get { return this.gameThrive; } }
	public CloudClient CloudClient { get { return this.cloudClient; } }
	public TournamentManager TournamentManager { get { return this.tournamentManager; } }
	public LeagueManager LeagueManager { get { return this.leagueManager; } }
	public ConfigurationManager ConfigurationManager { get { return this.configurationManager; } }
	public SpecialEventImageManager SpecialEventImageManager { get { return this.specialEventImageManager; } }
	public InAppPurchaseManager InAppPurchaseManager { get { return this.iapManager; } }
	public ReviewManager ReviewManager { get { return this.reviewManager; } }
	public AdProviderManager AdProviderManager { get { return this.adProviderManager; } }
	/// <summary>
	/// Created on first read through Create(true, true) and cached after that, so every caller
	/// shares one client.
	/// </summary>
	public GameServiceClientBase GameServiceClient { 
		get { 
			if (this.gameServiceClient == null)
			{
				this.gameServiceClient = GameServiceClientBase.Create(true, true);
			}
			return this.gameServiceClient;
		} 
	}
	public DailyLoginManager DailyLoginManager { get { return this.dailyLoginManager; } }
	public SuperSkateDatabase SuperSkateDatabase { 
		get {
			return this.superSkateDatabase;
		}
	}
	
	/// <summary>
	/// Uses an "as" conversion, so it returns null when the client is not a T rather than throwing.
	/// </summary>
	public T GetGameServiceClientAs<T>() where T : class
	{
		return this.GameServiceClient as T;
	}
	
	public void SetGame(Game game)
	{
		this.game = game;
	}
	
	public void InitializeAnalytics()
	{
		// The lambda reads this.game each time it is invoked, so it follows the current game state
		// rather than the state at configuration time.
		TactileRequest.Configure(() => { return this.game.CurrentState == Game.State.Playing; }, 30.0f, 2);
		
		using (new BasicProfilerTimer("GameDirector 1.1"))
		{
			this.analytics = new Analytics(this.game);
		}
	}
	
	/// <summary>
	/// Both sync coroutines run on this single fiber; syncCloudInProgress stops SyncCloud from
	/// starting a second run unless the caller forces it.
	/// </summary>
	Fiber syncCloudFiber = new Fiber();
	private bool syncCloudInProgress = false;
	private bool hasSyncedFullThisSession = false;
	
	public UserSettingsManager UserSettings { get; set; }
	public static UserSettingsManager StaticUserSettings { get; private set; }
	public GameEventManager GameEventManager { get; set; }
	
	/// <summary>
	/// Records whether Load found saved settings; InitializeUserSettings reads it to decide whether
	/// to create the starter character and board.
	/// </summary>
	bool wasUsersettingsLoaded = false;
	/// <summary>
	/// Must run before InitializeUserSettings, which reads UserSettings. When nothing was saved,
	/// the player starts with 1000 coins, 5 diamonds and the tutorial switched on.
	/// </summary>
	public void LoadUserSettings()
	{
		this.UserSettings = UserSettingsManager.Load(out wasUsersettingsLoaded);
		if (wasUsersettingsLoaded == false)
		{
			this.UserSettings.Currency.Coins = 1000;
			this.UserSettings.Currency.Diamonds = 5;
			this.UserSettings.TutorialActive = true;
		}
	}

	/// <summary>
	/// Creates a new GameEventManager and connects each UserSettings collection to its database and
	/// to that manager. Skins are loaded and default outfits applied before Characters.Initialize
	/// runs.
	/// </summary>
	public void InitializeUserSettings()
	{
		this.GameEventManager = new GameEventManager();
		
		using (new BasicProfilerTimer("characterDatabase.LoadSkins();"))
		{
			characterDatabase.LoadSkins();
			characterDatabase.ApplyDefaultOutfitsForNonPurchasedCharacters(this.UserSettings.Characters);
		}
		
		using (new BasicProfilerTimer("GameDirector 2.1"))
		{
			bool wasLoaded = wasUsersettingsLoaded;
			
			UserSettings.Characters.SetMissionAndGameEventManagers(missionDatabase, GameEventManager, this.rankDatabase);
			
			UserSettings.Characters.Initialize(characterDatabase);
			UserSettings.Boards.Initialize(boardDatabase);
			UserSettings.Boosts.Initialize(boostDatabase);
			UserSettings.Pets.Initialize(petDatabase);
			UserSettings.Achievements.SetDatabaseAndEventManager(this.achievementsDatabase, GameEventManager);
			UserSettings.Achievements.ActivateAllMissionsDefined();
			
			UserSettings.DailyEvent.Missions.SetDatabaseAndEventManager(this.missionDatabase, GameEventManager);
			
			// Both reward sets get a lambda instead of a value because configurationManager is
			// only created later, in InitializeMenuDependentManagers; the config is read each time
			// the lambda is invoked.
			UserSettings.LeagueParticipationRewards.Initialize(() => 
			{
				return configurationManager.Config.LeagueParticipationRewards;
			});
			UserSettings.TournamentParticipationRewards.Initialize(() => 
			{
				return configurationManager.Config.TournamentParticipationRewards;
			});
			
			// Published only after every collection is connected, so code that reads the static
			// copy sees fully initialized settings.
			GameDirector.StaticUserSettings = UserSettings;
			
			// Only on a fresh install: the loop runs once, for i = 0, creating the first character
			// definition, and the first board is created too. Saving then means the next Load
			// reports the settings as found.
			if (wasLoaded == false)
			{
				for (int i = 0; i < 1; i++)
				{
					UserSettings.Characters.Create(characterDatabase.entities[i]);
				}
				UserSettings.Boards.Create(boardDatabase.entities[0]);
				
				UserSettings.Save();
			}
		}
	}
	
	public static void OpenURL(string normalUrl, string appUrl)
	{
		EtceteraAndroid.showWebView(normalUrl);
	}
	
	/// <summary>
	/// Returns at once if the manager already exists, so repeated calls create and initialize
	/// providers only once.
	/// </summary>
	public void InitializeAdProviders()
	{
		if (this.adProviderManager != null)
		{
			return;
		}
		
		using (new BasicProfilerTimer("GameDirector InitializeAdProviders"))
		{
			this.adProviderManager = new AdProviderManager(this.game);
			this.adProviderManager.EnsureProvidersInitialized();
		}
	}

	/// <summary>
	/// Needs UserSettings and the GameEventManager from InitializeUserSettings. Managers are built
	/// in dependency order: the Facebook client feeds the cloud client, the cloud client feeds the
	/// tournament, league and configuration managers, and the configuration manager feeds tokens,
	/// the daily event and three databases.
	/// </summary>
	public void InitializeMenuDependentManagers()
	{
		using (new BasicProfilerTimer("GameDirector 4"))
		{
			this.facebookClient = new FacebookClient(
				Constants.FACEBOOK_APP_ID,
				Constants.FACEBOOK_APP_NAMESPACE,
				Constants.FACEBOOK_URL_SUFFIX,
				Constants.FACEBOOK_REDIRECT_URL,
				Constants.FACEBOOK_OPENGRAPH_VERSION
			);
		}
		using (new BasicProfilerTimer("GameDirector 5"))
		{
			this.cloudClient = new CloudClient(facebookClient);
		}
		using (new BasicProfilerTimer("GameDirector 9.1"))
		{
			this.tournamentManager = new TournamentManager(cloudClient);
		}
		using (new BasicProfilerTimer("GameDirector 9.2"))
		{
			this.leagueManager = new LeagueManager(cloudClient);
			// A finished tournament or league period starts its participation rewards over.
			this.tournamentManager.LastTournamentDataAvailable += this.UserSettings.TournamentParticipationRewards.Reset;
			this.leagueManager.LastLeagueDataAvailable += this.UserSettings.LeagueParticipationRewards.Reset;
		}
		using (new BasicProfilerTimer("GameDirector 10"))
		{
			this.configurationManager = new ConfigurationManager(cloudClient);
			this.UserSettings.Tokens.Initialize(this.configurationManager, 
				this.UserSettings.Characters, 
				this.UserSettings.Boards);
			this.UserSettings.DailyEvent.Initialize(this.configurationManager, this.UserSettings.Tokens);
			this.boardDatabase.Initialize(this.configurationManager);
			this.characterDatabase.Initialize(this.configurationManager);
			this.boostDatabase.Initialize(this.configurationManager);
		}

		
		using (new BasicProfilerTimer("GameDirector 17"))
		{
			superSkateDatabase = new SuperSkateDatabase();
		}
		using (new BasicProfilerTimer("GameDirector 18"))
		{
			// UnityEngine.Random.Range with int bounds excludes the upper bound, so the shuffle
			// seed falls between 0 and 999999.
			superSkateDatabase.ShuffleWords(UnityEngine.Random.Range(0, 1000000));
		}
		using (new BasicProfilerTimer("GameDirector 20"))
		{
			this.GameEventManager.BindToGame(this.game);
		}
		using (new BasicProfilerTimer("GameDirector 12"))
		{
			this.iapManager = new InAppPurchaseManager(this);
		}
		using (new BasicProfilerTimer("GameDirector 11"))
		{
			this.specialEventImageManager = new SpecialEventImageManager(this.configurationManager);
		}
		using (new BasicProfilerTimer("GameDirector 11"))
		{
			this.gameThrive = new GameThrive(Constants.GAMETHRIVE_APP_ID);
		}	
		using (new BasicProfilerTimer("GameDirector 1.2"))
		{
			// From here on, resume and open-URL events reach this director, and push registration
			// starts on a pooled fiber without the caller waiting for it.
			ActivityManager.onResumeEvent += ApplicationWillEnterForeground;
			ActivityManager.onOpenUrlEvent += OnOpenUrl;
			FiberCtrl.Pool.Run(RegisterForAndroidPush(), false);
		}
	}
	
	/// <summary>
	/// Clears the in-progress sync flag and the static per-session push flag, so a later SyncCloud
	/// or RegisterForRemoteNotifications call can proceed.
	/// </summary>
	public void InitializePostMenus()
	{
		using (new BasicProfilerTimer("GameDirector 1"))
		{
			this.syncCloudInProgress = false;
			
			GameDirector.registeredForRemoteNotificationsThisSession = false;
		}
	}

	bool isFullyInitialized = false;
	public bool IsFullyInitialized { get { return this.isFullyInitialized; } }
	
	/// <summary>
	/// The flag is set before any work, so a repeated call returns at once. This method
	/// dereferences facebookClient, tournamentManager and leagueManager, so it must run after
	/// InitializeMenuDependentManagers.
	/// </summary>
	public void Initialize()
	{
		if (this.isFullyInitialized)
		{
			return;
		}
		
		this.isFullyInitialized = true;

		using (new BasicProfilerTimer("GameDirector 7"))
		{
			this.facebookOpenGraphManager = new FacebookOpenGraphManager(this.game.Director);
		}
		using (new BasicProfilerTimer("GameDirector 8"))
		{
			this.facebookLoginNagManager = new FacebookLoginNagManager();
		}
		using (new BasicProfilerTimer("GameDirector 13"))
		{
			this.reviewManager = new ReviewManager(this);
		}
		using (new BasicProfilerTimer("GameDirector 16"))
		{
			this.dailyLoginManager = new DailyLoginManager();
		}
		
		using (new BasicProfilerTimer("GameDirector 21"))
		{
			// Clearing the flag forces this first sync down the full path.
			this.hasSyncedFullThisSession = false;
			this.SyncCloud(false);		
			this.facebookClient.FacebookLogin += HandleFacebookLogin;
			this.tournamentManager.ActiveTournamentChanged += HandleActiveTournamentChanged;
			this.leagueManager.ActiveLeagueChanged += HandleActiveLeagueChanged;
		}
	}
	
	/// <summary>
	/// Schedules reminders only when more than 12 hours remain, one at 12 hours and one at 1 hour
	/// before the end. For example, with 30 hours left they fire in 18 and 29 hours. With 12 hours
	/// or less left, nothing is scheduled.
	/// </summary>
	void HandleActiveTournamentChanged()
	{
		if (this.tournamentManager.ActiveTournament.UtcEndTime - DateTime.UtcNow > TimeSpan.FromHours(12.0))
		{
			DateTime twelveHoursBefore = this.tournamentManager.ActiveTournament.UtcEndTime - TimeSpan.FromHours(12.0);
			LocalNotificationManager.Schedule("tournamentEndsIn12Hours", new LocalNotificationManager.Notification(){
				WhenEpochSeconds = twelveHoursBefore.ToUtcEpoch(),
				AlertBody = Language.Get("TOURNAMENT_ENDS_12"),
				AlertAction = Language.Get("PLAY_NOW"),
				BadgeCount = 1
			});
			
			DateTime oneHourBefore = this.tournamentManager.ActiveTournament.UtcEndTime - TimeSpan.FromHours(1.0);
			LocalNotificationManager.Schedule("tournamentEndsIn1Hour", new LocalNotificationManager.Notification(){
				WhenEpochSeconds = oneHourBefore.ToUtcEpoch(),
				AlertBody = Language.Get("TOURNAMENT_ENDS_1"),
				AlertAction = Language.Get("PLAY_NOW"),
				BadgeCount = 1
			});	
		}
	}
	
	/// <summary>
	/// Same rule as the tournament handler, using its own notification keys and text, so league and
	/// tournament reminders are separate.
	/// </summary>
	void HandleActiveLeagueChanged()
	{
		if (this.leagueManager.ActiveLeague.UtcEndTime - DateTime.UtcNow > TimeSpan.FromHours(12.0))
		{
			DateTime twelveHoursBefore = this.leagueManager.ActiveLeague.UtcEndTime - TimeSpan.FromHours(12.0);
			LocalNotificationManager.Schedule("leagueEndsIn12Hours", new LocalNotificationManager.Notification(){
				WhenEpochSeconds = twelveHoursBefore.ToUtcEpoch(),
				AlertBody = Language.Get("LEAGUE_ENDS_12"),
				AlertAction = Language.Get("PLAY_NOW"),
				BadgeCount = 1
			});
			
			DateTime oneHourBefore = this.leagueManager.ActiveLeague.UtcEndTime - TimeSpan.FromHours(1.0);
			LocalNotificationManager.Schedule("leagueEndsIn1Hour", new LocalNotificationManager.Notification(){
				WhenEpochSeconds = oneHourBefore.ToUtcEpoch(),
				AlertBody = Language.Get("LEAGUE_ENDS_1"),
				AlertAction = Language.Get("PLAY_NOW"),
				BadgeCount = 1
			});	
		}
	}
	
	/// <summary>
	/// The daily login timer is reset only when the login left a valid session.
	/// </summary>
	void HandleFacebookLogin ()
	{
		if(this.facebookClient.IsSessionValid)
		{
			this.DailyLoginManager.ResetTimer();
		}
	}
	
	/// <summary>
	/// Yields one frame at a time until the game is in the MainMenu state; the sync coroutines call
	/// it before each network step.
	/// </summary>
	IEnumerator WaitWhileGamePlaying()
	{
		while(this.game.CurrentState != (Game.State.MainMenu))
		{
			yield return null;
		}
	}
	
	public static bool InitialRemoteRegistrationCompleted 
	{
		get { return TactilePlayerPrefs.GetBool(GameDirector.PREFS_INITIAL_REMOTE_REGISTRATION_COMPLETED, false); }
		set { TactilePlayerPrefs.SetBool(GameDirector.PREFS_INITIAL_REMOTE_REGISTRATION_COMPLETED, value); }
	}
	
	/// <summary>
	/// Logs the user registration on every call when both the Facebook session and the cloud user
	/// are valid. The fast path is chosen only when a full sync has finished this session and both
	/// of those are still valid; otherwise the full path runs.
	/// </summary>
	public void SyncCloud(bool forceNewFiber = false)
	{
		if(this.FacebookClient.IsSessionValid && this.CloudClient.HasValidUser) {
			analytics.LogUserRegistered(false, this.FacebookClient.CachedMe);
		}
	
		if(this.syncCloudInProgress == false || forceNewFiber)
		{
			//useFastPath
			if (this.hasSyncedFullThisSession == true && this.FacebookClient.IsSessionValid == true && this.CloudClient.HasValidUser == true)
			{
				this.syncCloudFiber.Start(this.SyncCloudFastCr());
			}
			else
			{
				this.syncCloudFiber.Start(this.SyncCloudFullCr());
			}
		}
	}

	/// <summary>
	/// Marks the sync as in progress, refreshes the league, refreshes the tournament only when a
	/// cloud user exists, then updates Facebook or clears stale cloud data. It then registers,
	/// submits scores and loads the configuration. hasSyncedFullThisSession is set only at the very
	/// end, so a run that does not finish leaves the fast path unavailable.
	/// </summary>
	IEnumerator SyncCloudFullCr()
	{
		this.syncCloudInProgress = true;
		
		// The OnExit callback clears the flag when the fiber exits, so a later SyncCloud is not
		// blocked after this run ends.
		yield return new Fiber.OnExit(()=>{
			this.syncCloudInProgress = false; 
		});
		
		yield return this.WaitWhileGamePlaying();
		// Started on the pool without being awaited, so the league refresh runs alongside the rest
		// of this sequence.
		FiberCtrl.Pool.Run(this.LeagueManager.UpdateActiveLeagueCr());
		
		if(this.FacebookClient.IsSessionValid && this.CloudClient.HasValidUser)
		{
			yield return this.WaitWhileGamePlaying();
			FiberCtrl.Pool.Run(this.TournamentManager.UpdateActiveTournamentCr());
		}
		
		yield return this.WaitWhileGamePlaying();
		if(this.FacebookClient.IsSessionValid)
		{
			yield return this.FacebookClient.Update();
		}
		else if (this.CloudClient.HasValidUser)
		{
			// had cloud user data but there's no FB login so clear
			this.CloudClient.ClearCachedAndPersistedUserData();
		}
		
		
		// Checked after the Facebook step because that step may have cleared the cached cloud user
		// data.
		if (cloudClient.HasValidUser)
		{
			yield return this.WaitWhileGamePlaying();
			yield return this.CloudClient.UpdateRegistrationCr();
			
			yield return this.WaitWhileGamePlaying();
			yield return this.LeagueManager.SubmitLocalScoreCr();
			
			yield return this.WaitWhileGamePlaying();
			yield return this.TournamentManager.SubmitLocalScoreCr();
		}
		else 
		{
			yield return this.WaitWhileGamePlaying();
			yield return this.CloudClient.UpdateRegistrationCr();
		}
		
		// Configuration is loaded only once the cloud client has a cached device, which the
		// registration step just above comes before.
		if (cloudClient.CachedDevice != null)
		{
			yield return this.WaitWhileGamePlaying();
			yield return this.ConfigurationManager.LoadConfigurationCr();
		}
		
		this.hasSyncedFullThisSession = true;
	}
	
	
	
	/// <summary>
	/// Leaves out the cloud-data clearing and the configuration load of the full path; after the
	/// league refresh, every step requires a valid Facebook session.
	/// </summary>
	IEnumerator SyncCloudFastCr()
	{
		this.syncCloudInProgress = true;
		
		yield return new Fiber.OnExit(()=>{
			this.syncCloudInProgress = false; 
		});
		
		yield return this.WaitWhileGamePlaying();
		FiberCtrl.Pool.Run(this.LeagueManager.UpdateActiveLeagueCr());
		
		if(this.FacebookClient.IsSessionValid)
		{
			if (this.CloudClient.HasValidUser)
			{
				yield return this.WaitWhileGamePlaying();
				FiberCtrl.Pool.Run(this.TournamentManager.UpdateActiveTournamentCr());
			}
			
			yield return this.WaitWhileGamePlaying();
			yield return this.FacebookClient.Update();
			
			if (this.CloudClient.HasValidUser)
			{
				yield return this.WaitWhileGamePlaying();
				yield return this.CloudClient.UpdateRegistrationCr();
				
				yield return this.WaitWhileGamePlaying();
				yield return this.LeagueManager.SubmitLocalScoreCr();
				
				yield return this.WaitWhileGamePlaying();
				yield return this.TournamentManager.SubmitLocalScoreCr();
			}
		}
	}
	
	/// <summary>
	/// Static, so it is shared by all instances and reset only by InitializePostMenus; it is
	/// separate from the persisted InitialRemoteRegistrationCompleted value.
	/// </summary>
	private static bool registeredForRemoteNotificationsThisSession = false;
	public void RegisterForRemoteNotifications()
	{
		if (GameDirector.registeredForRemoteNotificationsThisSession == true)
		{
			return;
		}
		GameDirector.registeredForRemoteNotificationsThisSession = true;
		GameDirector.InitialRemoteRegistrationCompleted = true;
	}

	/// <summary>
	/// Forces the next sync onto the full path and starts it even if a run is already in progress,
	/// then repeats push registration and clears notifications.
	/// </summary>
	void ApplicationWillEnterForeground()
	{
		this.hasSyncedFullThisSession = false;
		this.SyncCloud(true);
		FiberCtrl.Pool.Run(RegisterForAndroidPush(), false);
		ClearNotifications();
	}	
	
	/// <summary>
	/// Acts only on the exact URL made from the game scheme plus "://store", and only when every
	/// object from the game down to OverlayViews exists.
	/// </summary>
	void OnOpenUrl(string url)
	{
		if (url == (Constants.GAME_URL_SCHEME + "://store") &&
			this.Game != null &&
			this.Game.GameMenu != null &&
			this.Game.GameMenu.OverlayViews != null)
			{
				this.Game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
			}
	}
	
	public void ClearNotifications() 
	{
		GCMAndroid.clearNotifications();
	}

	/// <summary>
	/// Asks for push registration, then checks for a registration id every 10 seconds with a
	/// 300-second budget, so it waits at most 30 times. If an id arrives, it goes to gameThrive, an
	/// analytics event and the cloud client; if none arrives, nothing is sent.
	/// </summary>
	IEnumerator RegisterForAndroidPush() {
		GCMAndroid.registerForPush();
		
		int bailout = 300;
		int timeBetweenChecks = 10;
		while (bailout > 0 && String.IsNullOrEmpty(GCMAndroid.getRegistrationId())) {
			yield return new Fiber.Wait((float)timeBetweenChecks);
			bailout-=timeBetweenChecks;
		}
		
		string regId = GCMAndroid.getRegistrationId();
		if (!String.IsNullOrEmpty(regId)) {
			gameThrive.RemoteRegistrationUpdated(regId);
			DeltaDNA.EventBuilder eventParams = new DeltaDNA.EventBuilder();
			eventParams.AddParam("androidRegistrationID", regId);
			DeltaDNA.Singleton<DeltaDNA.SDK>.Instance.TriggerEvent("registeredForPush", eventParams);
			DeltaDNA.Singleton<DeltaDNA.SDK>.Instance.Upload();
			cloudClient.RemoteRegistrationUpdated(regId, GCMAndroid.getMessagingProviderId());
		}
	}
	
	/// <summary>
	/// Does nothing unless the player is logged in, and creates the "Social Blast" board only if
	/// the player does not already own it, so repeated calls never duplicate it.
	/// </summary>
	public void EnsureLoggedInItemsAreGiven(bool isLoggedIn)
	{
		if (isLoggedIn == false)
		{
			return;
		}
		
		BoardDefinition socialBlast = this.game.Director.boardDatabase.GetBoardFromName("Social Blast");
		if (this.game.Director.UserSettings.Boards.GetEntityFromDefinition(socialBlast) == null)
		{
			this.game.Director.UserSettings.Boards.Create(socialBlast);
		}
	}
}
