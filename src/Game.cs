/*
 * Builds and runs the game scene, then turns player progress events into on-screen notifications.
 * Load runs as a coroutine that creates every subsystem in a fixed order and reports progress
 * through a callback: director, settings, element and module databases, player, start environment,
 * helicopter, spawners, menu, game states. It ends by entering State.Intro. From then on,
 * CurrentState swaps the enabled GameState and restarts a manually stepped Fiber with that state's
 * logic, and Update steps that fiber once per frame. Callers drive the level, middle-ground,
 * background and cloud spawners through UpdateModulesFromCamera and reset them through
 * ResetModules.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fibers;

#region player
//======================================================================================================
//player
//======================================================================================================
public partial class Game : MonoBehaviour
{
    public GameObject PlayerPrefab;
	public GameSettings settings;
	public GameObject menuPrefab;
	public GameObject HelicopterPrefab;
	public GameObject FalldownEnvironmentPrefab;
	/// <summary>
	/// Replaced in Load by the GameDirector resource, which is then bound to this game; any value
	/// assigned in the inspector is overwritten.
	/// </summary>
	public GameDirector Director;
    public MusicDatabase Music;
	
    private GamePlayer player;
    public GamePlayer Player
    {
        get { return player; }
    }
	
	public GameSettings Settings
	{
		get { return settings; }
	}
	
	public delegate void GameEventHandler( Game game );
	public event System.Action<Game> PausedChanged;
	
	public event System.Action<bool> ApplicationPaused;
	
    private GameSession session;
    public GameSession Session
    {
        get { return session; }
        set { session = value; }
    }
	
	private bool paused = false;
	public bool Paused
	{
		get { return paused; }
		// Raises PausedChanged on every assignment, even when the value does not change, unlike
		// InBoostSelectionMode, which returns early on an unchanged value.
		set 
		{ 
			paused = value;
			if ( PausedChanged != null )
				PausedChanged( this );
		}
	}
}
#endregion

#region level generation
//======================================================================================================
//level generation
//======================================================================================================
public partial class Game
{
	public GameCamera gameCamera;
    private GameElementDatabase GameElements;

    public PrefabCache prefabCache;
	
    private Vector3 startOrigin;
	
    private Fiber gameLoop;
	
	private Fiber loadingFiber;
	
    public PowerupDatabase Powerups;
	
	/// <summary>
	/// When set, Load plays this level instead of settings.PlayingLevel, and ResetModules skips
	/// pushing the boost or tutorial level.
	/// </summary>
	public static Level PlayThisLevel;
	
	public static int StartingMeters;
	
    private Level currentLevel;
	
    private GameLevelSpawner levelSpawner;
	public GameLevelSpawner LevelSpawner
	{
		get { return levelSpawner; }
	}
	
	private GameLevelSpawner backgroundSpawner;
	public GameLevelSpawner BackgroundSpawner
	{
		get { return backgroundSpawner; }
	}
	
	private GameLevelSpawner middleGroundSpawner;
	public GameLevelSpawner MiddleGroundSpawner
	{
		get { return middleGroundSpawner; }
	}

    /// <summary>
    /// Stays null on devices where SystemInfoHelper reports low performance, so every use checks
    /// for null.
    /// </summary>
    private GameLevelSpawner cloudSpawner;
	
	private GameMenu gameMenu;
	public GameMenu GameMenu
	{
		get { return gameMenu; }
	}

	private GameStartEnvironment startEnvironment;
	public GameStartEnvironment StartEnvironment
	{
		get { return startEnvironment; }
	}

	private ModuleDatabase modules = null;
	
    private Helicopter helicopter;
	public Helicopter Helicopter
	{
		get { return helicopter; }
	}
	
	public bool ControlsEnabled { get; set; }
	public float MovementMultiplier { get; set; }

	/// <summary>
	/// Needs settings and GameElements, so it is first called in Load after both exist;
	/// PeriodicTextureCheckFlow calls it again later.
	/// </summary>
	public void LoadGameElementAtlasAccordingToTime()
	{
		bool nightTime = ShouldUseNightAtlas();

		this.GameElements.LoadAtlasTexture( nightTime );
		
		string skybox = nightTime ? settings.gradientSkyboxNight : settings.gradientSkyboxDay;

		// lastLoadedSkybox starts null, so the first call always loads. Later calls reload only
		// when the material lost its texture or the day/night choice flipped. The old texture is
		// unloaded before its replacement is assigned.
		if ( settings.gradientMaterial.mainTexture == null || skybox != lastLoadedSkybox )
		{
			Resources.UnloadAsset( settings.gradientMaterial.mainTexture );
			settings.gradientMaterial.mainTexture = Resources.Load( "Textures/Skybox/" + skybox, typeof(Texture2D) ) as Texture2D;
			lastLoadedSkybox = skybox;
			
			// SetTime takes the day flag, the inverse of nightTime.
			settings.SetTime( !nightTime );
		}
	}

	public bool IsLoading { get; set; }
	
	public bool DisableCurrecyNotification { get; set; }
	
	private Fiber periodicTextureCheck = new Fiber();
	
	public BackgroundEffectsSpawner backgroundEffects;

	/// <summary>
	/// Unity calls this on application pause and resume; the flag is forwarded unchanged to
	/// ApplicationPaused listeners.
	/// </summary>
	private void OnApplicationPause( bool pause )
	{
		if ( ApplicationPaused != null )
			ApplicationPaused( pause );
	}

	public IEnumerator Load( System.Action<float> progress )
	{
		// A second call while a load is running returns at once, so the scene is never built twice
		// in parallel.
		if ( IsLoading )
			yield break;
			
		IsLoading = true;
		
		// initialize the hockey app SDK
		HockeySDKAndroid.Init ();
		
		float progressCounter = 0;
		float progressStep = 0.05f;
		
		// When ads are initialized, the twenty progress steps below share 70% of the bar and
		// WaitForAdsToBeAvailable fills the last 30%. For example, (1 - 0.30) / 20 = 0.035 per
		// step gives 0.7 after all twenty steps. With the tutorial active, the step stays 0.05 and
		// the same twenty steps already reach 1.0.
		float adProvidersLoadingPercentage = 0.30f;
		
		using ( new BasicProfilerTimer( "Resources.Load<GameObject>('Game/GameDirector')" ) )
		{
			// Must come first: LoadUserSettings, TutorialActive and the ad provider setup all go
			// through the director bound here.
			this.Director = Resources.Load<GameDirector>( "Game/GameDirector" );
			this.Director.SetGame( this );
		}
		
		this.Director.LoadUserSettings();
		
		// 30% are the loading ad providers, 70% the rest
		if ( !this.Director.UserSettings.TutorialActive )
		{
			progressStep = ( 1.0f - adProvidersLoadingPercentage ) / 20.0f;
			this.Director.InitializeAdProviders();
		}
		
		QualitySettings.blendWeights = SystemInfoHelper.IsLowPerformanceDevice() ? BlendWeights.OneBone : BlendWeights.TwoBones;
		
		using ( new BasicProfilerTimer( "Resources.Load<GameObject>('GamePlayer')" ) )
			PlayerPrefab = Resources.Load<GameObject>( "GamePlayer" );
        
		using ( new BasicProfilerTimer( "Resources.Load<GameSettings>('Game/GameSettings')" ) )
		{
			settings = GameSettings.GetSettings();
			
			// The background effects object is created only when the settings name one and the
			// device is not reported as low performance; otherwise backgroundEffects stays null
			// and UpdateModulesFromCamera skips it.
			if ( settings.backgroundEffects != null && !SystemInfoHelper.IsLowPerformanceDevice() )
			{
				GameObject backgroundEffectsGO = (GameObject) GameObject.Instantiate( settings.backgroundEffects );
				this.backgroundEffects = backgroundEffectsGO.GetComponent<BackgroundEffectsSpawner>();
				
				this.backgroundEffects.Initialize( this );
				backgroundEffectsGO.SetActive( true );
			}
		}
			
		
		using ( new BasicProfilerTimer( "Resources.Load<GameObject>('Game/GameMenu')" ) )
			menuPrefab = Resources.Load<GameObject>( "Game/GameMenu" );
		
		using ( new BasicProfilerTimer( "Resources.Load<GameObject>('Helicopter')" ) )
			HelicopterPrefab = Resources.Load<GameObject>( "Helicopter" );
		
		using ( new BasicProfilerTimer( "Resources.Load<GameObject>('MusicDatabase')" ) )
			Music = Resources.Load<MusicDatabase>( "MusicDatabase" );
		
		// load and initialize the bits of the game
		using ( new BasicProfilerTimer( "Game.Load" ) )
		{
			using ( new BasicProfilerTimer( "Director.InitializeAnalytics()" ) )
				this.Director.InitializeAnalytics();
			
			using ( new BasicProfilerTimer("NGUILocalizationProvider.Init()") ) 
			{
				NGUILocalizationProvider.Init ();
				// Nothing else in this method resets IsLoading, so Update stays idle until this
				// delegate runs.
				yield return new Fiber.OnExit(delegate
				{
					IsLoading = false;	
				});
				progress( progressCounter += progressStep ); yield return null;
			}
		
			using ( new BasicProfilerTimer( "gameCamera.Initialize()" ) )
			{
				gameCamera.Initialize( this );
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "AudioPool.InitializePool(5)" ) )
			{
				AudioPool.InitializePool(5);
				MovementMultiplier = 1.0f;
				progress( progressCounter += progressStep ); yield return null;
			}
			
			
			using ( new BasicProfilerTimer( "Resources.Load('Game/GameElementDatabase'" ) )
			{
				// Level choice falls back in order: the static PlayThisLevel, then
				// settings.PlayingLevel, then a level built here with one pool holding a single
				// "TestModule" entry.
				currentLevel = PlayThisLevel;
				if (currentLevel == null)
	            	currentLevel = settings.PlayingLevel;
	            if (currentLevel == null)
	            {
	                currentLevel = new Level();
	                // kind of fake level with junk
	                currentLevel.pools = new System.Collections.Generic.List<ModulePool>();
	                ModulePool pool = new ModulePool();
	                pool.modules = new System.Collections.Generic.List<ModulePoolItem>();
	                pool.modules.Add( new ModulePoolItem{ module="TestModule" } );
	                currentLevel.pools.Add(pool);
	            }
	            // The atlas loading in the next step and CreateObjects both need this database.
	            GameElements = GameElementDatabase.GetDatabase();
	            progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "LoadGameElementAtlasAccordingToTime()" ) )
			{
				LoadGameElementAtlasAccordingToTime();
				progress( progressCounter += progressStep ); yield return null;
			}
			
			

			using ( new BasicProfilerTimer( "GameElementDatabase.CreateObjects" ) )
			{
	            var root = new GameObject("GameElementPool");
	            root.transform.parent = this.transform;
	            GameElements.CreateObjects( root.transform, Application.isEditor ? 0 : 0 );
				                
                PowerupDatabase powerupDatabase = Powerups = PowerupDatabase.GetDatabase();
                powerupDatabase.CreatePools();

	            progress( progressCounter += progressStep ); yield return null;
			}

			using ( new BasicProfilerTimer( "ModuleDatabase.LoadModuleDatabase" ) )
			{
	            // this loads all the modules out of a giant database of modules
	            if (SystemInfoHelper.IsLowPerformanceDevice())
				{
		            modules = ModuleDatabase.LoadModuleDatabase("ModuleDatabaseBinary_lowMemory", GameElements );
				}
				else 
				{
		            modules = ModuleDatabase.LoadModuleDatabase("ModuleDatabaseBinary", GameElements );
				}

	            // If the binary database cannot be loaded, the serialized ModuleDatabase asset is
	            // used instead. Its modules then need their pools looked up in GameElements.
	            if (modules == null)
	            {
	                modules = (ModuleDatabase) Resources.Load("ModuleDatabase", typeof(ModuleDatabase));
	                GameElements.FindPoolsForSerializedModules(modules);
	            }
			
				// The load is followed by an unload of assets no longer referenced and a forced
				// garbage collection, to free what the database loading left behind.
				yield return Resources.UnloadUnusedAssets();
				System.GC.Collect();
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "GameObject.Instantiate(PlayerPrefab)" ) )
			{
				// setup the important bits for the game render properly
				RenderSettings.fog = false;
				Application.targetFrameRate = 60;
				
				GameObject go = (GameObject)GameObject.Instantiate(PlayerPrefab);
			
				player = go.GetComponent<GamePlayer>();
				player.Initialize( this );
				progress( progressCounter += progressStep ); yield return null;
			}
		
			GameObject startEnvironmentGO = null;
					
			using ( new BasicProfilerTimer( "Load GameStartEnvironment" ) )
			{
				GameObject bakedAsset = (GameObject) Resources.Load( "BakedScenes/GameStartScene", typeof( GameObject ) );
				if ( bakedAsset != null )
				{
					startEnvironmentGO =(GameObject ) GameObject.Instantiate ( bakedAsset );
				}
				// This step and the GetComponent below expect the baked start scene to exist; it
				// is placed at the world origin.
				startEnvironmentGO.transform.position = Vector3.zero;
				startEnvironmentGO.transform.rotation = Quaternion.identity; 
			
				progress( progressCounter += progressStep ); yield return null;
			}
		
			using ( new BasicProfilerTimer( "startEnvironment.Initialize()" ) )
			{
				startEnvironment = startEnvironmentGO.GetComponent<GameStartEnvironment>();
				// The start scene's camera takes its settings from the game camera initialized
				// earlier.
				startEnvironment.camera.CopyFrom( gameCamera.camera );
				
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "Instantiate(HelicopterPrefab)" ) )
            {
				GameObject heli = (GameObject) GameObject.Instantiate( HelicopterPrefab );
				helicopter = heli.GetComponent<Helicopter>();
				helicopter.Initialize( this );
				// The helicopter is initialized while active and then hidden until some state uses
				// it.
				heli.SetActive( false );
				progress( progressCounter += progressStep ); yield return null;
			}

			using ( new BasicProfilerTimer( "Create spawners" ) )
			{
	            // All four spawners start from the start environment's ModuleSpawnLocation; the
	            // other layers are shifted 10 units along x. Each layer receives its own trailing
	            // numeric arguments.
	            levelSpawner = new GameLevelSpawner( this, GameElements, currentLevel, modules, startEnvironment.ModuleSpawnLocation.position, -5, 20, 0 );
	            middleGroundSpawner = new GameLevelSpawner( this, GameElements, settings.MiddleGroundLevel, modules, startEnvironment.ModuleSpawnLocation.position + new Vector3(10,0,0), -15, 45, 5 );
				
				// Background and cloud layers are optional: low-memory devices get no background
				// spawner and low-performance devices get no cloud spawner, which is why
				// ResetModules and UpdateModulesFromCamera check them for null.
				if ( !SystemInfoHelper.IsLowMemoryDevice() )
				{
		            backgroundSpawner = new GameLevelSpawner( this, GameElements, settings.BackgroundLevel, modules, startEnvironment.ModuleSpawnLocation.position + new Vector3(10,0,0), -50, 160, 10 );
					backgroundSpawner.GameElementSpawner.DrawBoxes = false;
				}
				
				if ( !SystemInfoHelper.IsLowPerformanceDevice() )
				{
		            cloudSpawner = new GameLevelSpawner( this, GameElements, settings.CloudLayerLevel, modules, startEnvironment.ModuleSpawnLocation.position + new Vector3(10,0,0), -60, 160, 0 );
					cloudSpawner.GameElementSpawner.DrawBoxes = false;
				}
				
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "Instantiate(menuPrefab)" ) )
			{
				GameObject menuObject = (GameObject)GameObject.Instantiate(menuPrefab);
				gameMenu = menuObject.GetComponent<GameMenu>();
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "Director.InitializeUserSettings" ) )
			{
				// Runs after the menu is instantiated, because the menu-dependent managers and the
				// mission handlers below show notifications through GameMenu.
				this.Director.InitializeUserSettings();
				this.Director.InitializeMenuDependentManagers();
				
				this.Director.UserSettings.Characters.MissionComplete += HandleDirectorUserSettingsMissionsMissionComplete;
				this.Director.UserSettings.Achievements.MissionComplete += HandleAchievementComplete;
				this.Director.UserSettings.DailyEvent.Missions.MissionComplete += HandleDailyEventComplete;
				// The start environment is initialized only now, after user settings, although its
				// component was fetched earlier.
				startEnvironment.Initialize( this );
				progress( progressCounter += progressStep ); yield return null;
			}

			using ( new BasicProfilerTimer( "MusicPlayer.Initialize(this)" ) )
			{
				this.MusicPlayer = new GameObject().AddComponent<MusicPlayer>();
				this.MusicPlayer.name = "MusicPlayer";
				this.MusicPlayer.Initialize( this );
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "Director.ParticleEffects.Initialize" ) )
			{
				periodicTextureCheck.Start( PeriodicTextureCheckFlow() );
				prefabCache.Initialize();
				Director.ParticleEffects.Initialize( prefabCache );
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "Create GameStates" ) )
			{
				// The state fiber is stepped only by Update and by the CurrentState setter. All
				// states are created up front so that CurrentState can index gameStates directly.
				gameLoop = new Fiber( FiberBucket.Manual );
				gameStates = new Dictionary<State, GameState>();
				gameStates.Add ( State.Intro, new GameStateIntro() );
				gameStates.Add ( State.Playing, new GameStatePlaying() );
				gameStates.Add ( State.GameOver, new GameStateGameOver() );
				gameStates.Add ( State.MainMenu, new GameStateMainMenu() );
				gameStates.Add ( State.FallingDown, new GameStateFallingDown() );
				foreach ( KeyValuePair<State, GameState> item in gameStates )
					item.Value.Create( this );
				
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "gameMenu.Initialize(this)" ) )
			{
				// Runs after the game states exist. The prefab reference is then dropped so the
				// following UnloadUnusedAssets can release it.
				gameMenu.Initialize( this );
				menuPrefab = null;
				progress( progressCounter += progressStep ); yield return null;
			}
			
			using ( new BasicProfilerTimer( "gameMenu.Initialize(this), release resources" ) )
			{
				yield return Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
			
			using ( new BasicProfilerTimer( "Director.Initialize" ) )
			{
				this.Director.InitializePostMenus();
				
				// Like InitializeAdProviders, the full director initialization is skipped while
				// the tutorial is active.
				if ( !this.Director.UserSettings.TutorialActive )
				{
					this.Director.Initialize();
				}
				SoundDatabase sounds = this.Director.Sounds;

				progress( progressCounter += progressStep ); yield return null;
			}
		
			using ( new BasicProfilerTimer( " Resources.UnloadUnusedAssets(), GC.Collect()" ) )
			{
				yield return Resources.UnloadUnusedAssets();
				System.GC.Collect();
				progress( progressCounter += progressStep ); yield return null;
			}
			
		}
		
		// Currency handlers are hooked only after the loading block, when the menu and its
		// notification view are ready.
		this.Director.UserSettings.Currency.CoinsChanged += HandleCoinsChanged;
		this.Director.UserSettings.Currency.DiamondChanged += HandleDiamondChanged;
		
		Shader.WarmupAllShaders();
		
		// Hook managers so we can throw analytics events for special achievements
		HookManagers();

		// Pooled elements created during loading are hidden before the first state starts.
		GameElements.HideAll();
		
		// wait for the ads to be available 
		yield return WaitForAdsToBeAvailable( 3.0f, 1.0f - adProvidersLoadingPercentage, 1.0f, progress );
		
		// Starts the state machine; the setter steps the Intro logic once right away.
		CurrentState = State.Intro;
	}
	
	/// <summary>
	/// Loops only on elapsed time until maxDurationToWait passes; ad availability is never queried.
	/// It reports progress linearly from source to dest. For example, with 3 seconds and 0.7 to
	/// 1.0, at 1.5 s it reports 0.7 + 0.3 * 0.5 = 0.85. When no ad provider manager exists, it
	/// returns without reporting anything.
	/// </summary>
	private IEnumerator WaitForAdsToBeAvailable( float maxDurationToWait, float source, float dest, System.Action<float> progress )
	{
		if ( this.Director.AdProviderManager == null )
			yield break;
		
		float timer = 0.0f;
		while ( true )
		{
			timer += Time.deltaTime;
			if ( timer > maxDurationToWait )
				break;
			
			progress ( source + ( dest - source ) * Mathf.Clamp01( timer / maxDurationToWait ) );
			yield return null;
		}
	}
	
	/// <summary>
	/// Handles character mission completion: shows a localized notification and forwards a
	/// CompleteMission game event.
	/// </summary>
	private void HandleDirectorUserSettingsMissionsMissionComplete (MissionManager manager, Mission mission)
	{
		this.GameMenu.Notification.ShowView<NotificationView>().ShowNotification(NGUILocalization.Get("MISSION_COMPLETE"), mission.Definition.FormattedTitle );
		this.Director.GameEventManager.FireEvent( GameEventType.CompleteMission );
	}
	
	/// <summary>
	/// Shows only gains: for example, going from 120 to 150 coins shows "+30" for 2 seconds. Losses
	/// and anything arriving while DisableCurrecyNotification is set are ignored.
	/// </summary>
	private void HandleCoinsChanged ( global::CurrencyManager currencyManager, int previous, int current )
	{
		if ( DisableCurrecyNotification )
			return;
		
		if ( current < previous )
			return;
		
		int diff = current - previous;
		this.GameMenu.Notification.ShowView<NotificationView>().ShowNotification( string.Format("+{0}", Language.FormatNumber(diff) ), string.Empty, NotificationView.MessageType.Coins, 2.0f );
	}
	
	/// <summary>
	/// Same rules as HandleCoinsChanged, shown with the Bucks message type.
	/// </summary>
	private void HandleDiamondChanged ( global::CurrencyManager currencyManager, int previous, int current )
	{
		if ( DisableCurrecyNotification )
			return;
		
		if ( current < previous )
			return;
		
		int diff = current - previous;
		this.GameMenu.Notification.ShowView<NotificationView>().ShowNotification( string.Format("+{0}", Language.FormatNumber(diff) ), string.Empty, NotificationView.MessageType.Bucks, 2.0f );
	}
	
	private void HandleAchievementComplete (MissionManager manager, Mission mission)
	{
		this.GameMenu.Notification.ShowView<NotificationView>().ShowNotification(NGUILocalization.Get("ACHIEVEMENT_COMPLETE"), mission.Definition.FormattedTitle , NotificationView.MessageType.Achievement,3.5f);
		// Percentage is scaled by 100 before submission. The mission is then marked complete in
		// the achievement manager and the user settings are saved.
		this.Director.GameServiceClient.SubmitAchievement(mission.Definition.PlatformAchievementId, mission.Percentage * 100);
		
		this.Director.UserSettings.Achievements.CompleteMission( mission );
		this.SaveUserSettings();
	}

	private void HandleDailyEventComplete (MissionManager manager, Mission mission)
	{
		// When this mission also completes the whole daily event, its notification is shortened to
		// 1.5 seconds, and a second notification prompting the prize claim follows for 3.5
		// seconds.
		bool complete = this.Director.UserSettings.DailyEvent.IsCompleted;
		
		this.GameMenu.Notification.ShowView<NotificationView>().ShowNotification(NGUILocalization.Get("DAILY_EVENT_MISSION_COMPLETE"), mission.Definition.FormattedTitle , NotificationView.MessageType.DailyEvent, complete ? 1.5f : 3.5f);
		
		if ( complete )
			this.GameMenu.Notification.ShowView<NotificationView>().ShowNotification( NGUILocalization.Get("DAILY_EVENT_COMPLETE"), NGUILocalization.Get("CLAIM_YOUR_DAILY_EVENT_PRIZE") , NotificationView.MessageType.DailyEvent, 3.5f);
	}

	
	#region user settings events

	/// <summary>
	/// The handlers are anonymous lambdas, so these subscriptions have no matching removal here.
	/// Each one fires its unlock event whenever a created entity leaves the manager reporting that
	/// all entities are created.
	/// </summary>
	private void HookManagers()
	{
		Director.UserSettings.Characters.OnEntityCreated += (m, e) => 
		{
			if ( m.AllEntitiesCreated() )
				this.Director.GameEventManager.FireEvent( GameEventType.UnlockEveryCharacter );
		};
		Director.UserSettings.Boards.OnEntityCreated += (m, e) => 
		{
			if ( m.AllEntitiesCreated() )
				this.Director.GameEventManager.FireEvent( GameEventType.UnlockEveryBoard );
		};
	}

	#endregion

}
#endregion

#region game state
//======================================================================================================
//game state
//======================================================================================================
public partial class Game
{
	private Dictionary<State, GameState> gameStates;
	private State currentState;
	
	public State CurrentState
	{
		get { return currentState; }
		// Order matters: the requested state is recorded in WantedState and the old state is
		// disabled and remembered before the new one is enabled. The running logic is terminated,
		// and the new logic is started and stepped once in the same call. On the first assignment
		// in Load, currentState still holds the enum default Intro, so Intro is disabled and
		// re-enabled and OldState becomes Intro.
		set 
		{ 
			WantedState = value;
			
			gameStates[currentState].Enabled = false;
            
			oldState = currentState;
			currentState = value;
			
			gameStates[currentState].Enabled = true;
            
			gameLoop.Terminate();
            gameLoop.Start( gameStates[currentState].GetLogic() );
            gameLoop.Step();
			
			if ( CurrentStateChanged != null )
				CurrentStateChanged( this );
		}
	}
		
	private State oldState;
	public State OldState
	{
		get { return oldState; }
	}
	
	public State WantedState { get; set; }
	
	public event GameEventHandler CurrentStateChanged;
	
	public void Reset()
	{
		CurrentState = State.Playing;
	}
	
	/// <summary>
	/// Does nothing while loading. Otherwise it advances the state logic one step per frame. If
	/// that logic has finished, the same state's logic is started again and stepped immediately, so
	/// a finished logic repeats rather than leaving the loop idle.
	/// </summary>
	private void Update()
	{	
		if ( IsLoading )
			return;
		
		if ( gameLoop != null )
		{
			gameLoop.Step ();
			if ( gameLoop.IsTerminated )
			{
				gameLoop.Start( gameStates[currentState].GetLogic() );
				gameLoop.Step ();
			}
		}
	}
	
	/// <summary>
	/// Every 5 seconds, while in the main menu, the atlas and skybox are re-checked, so they switch
	/// when the clock crosses 06:00 or 19:00.
	/// </summary>
	private IEnumerator PeriodicTextureCheckFlow()
	{
		while ( true )
		{
			if ( CurrentState == State.MainMenu )
			{
				LoadGameElementAtlasAccordingToTime();
			}
			
			yield return FiberHelper.Wait( 5.0f );
		}
	}
	
	
	public enum State
	{
		Intro,
		MainMenu,
		Playing,
		GameOver,
		FallingDown,
	};
	
}
#endregion

//======================================================================================================
//misc
//======================================================================================================
#region misc
public partial class Game
{
	#region game functions
	
	/// <summary>
	/// The level spawner is always reset. The other layers are reset unless onlyLevelSpawner is
	/// set, skipping any that were not created on this device.
	/// </summary>
	public void ResetModules( bool onlyLevelSpawner = false )
    {
        levelSpawner.Reset();
		
		if ( !onlyLevelSpawner )
		{
	    	middleGroundSpawner.Reset();
			if ( backgroundSpawner != null )
				backgroundSpawner.Reset();
			if ( cloudSpawner != null )
				cloudSpawner.Reset();
		}
		
        // Without a forced level, the spawner is given a first level: the first tutorial level
        // while the tutorial is active, otherwise the boost level.
        if ( PlayThisLevel == null )
        {
			if ( Director.UserSettings.TutorialActive )
			{
				levelSpawner.PushLevel( settings.TutorialLevels[ 0 ], 1 );
			}
			else
			{
		        levelSpawner.PushLevel( settings.BoostLevel, 1 );
			}
        }
    }
    
	/// <summary>
	/// Each spawner is gated by its own DebugView.layers entry: index 3 for the level spawner, 0
	/// for middle ground, 1 for background and 2 for clouds. The level spawner updates first, so
	/// its SpawnedPosition is current when the other layers copy its y.
	/// </summary>
	public void UpdateModulesFromCamera( Camera camera, float currentPosition, bool adjustForLevelSpawnerPosition )
	{
		if ( DebugView.layers[ 3 ] )
        	levelSpawner.Update(camera, currentPosition);
		
		// Only the middle-ground and cloud layers follow the level spawner's y; the background
		// layer keeps its own.
		if ( adjustForLevelSpawnerPosition )
		{
			middleGroundSpawner.GameElementSpawner.SetYSpawnPosition( levelSpawner.GameElementSpawner.SpawnedPosition.y );
			if ( cloudSpawner != null )
        		cloudSpawner.GameElementSpawner.SetYSpawnPosition( levelSpawner.GameElementSpawner.SpawnedPosition.y );
		}
		
		if ( DebugView.layers[ 0 ] )
        	middleGroundSpawner.Update(camera, currentPosition);
		
		if ( DebugView.layers[ 1 ] )
        	if ( backgroundSpawner != null )
				backgroundSpawner.Update(camera, currentPosition);
		
		if ( DebugView.layers[ 2 ] )
        	if ( cloudSpawner != null )
				cloudSpawner.Update(camera, currentPosition);
		
		// The background effects sit 5 units ahead of the current position and 5 units below the
		// level spawner's y.
		if ( this.backgroundEffects != null )
			this.backgroundEffects.SetPosition( currentPosition + 5.0f, levelSpawner.GameElementSpawner.SpawnedPosition.y - 5.0f );
	}
	
	public void ResetCameraAroundPlayer()
	{
		gameCamera.transform.position = player.transform.position + new Vector3(1,0,0);
	}
	
	public delegate void WarningEventHandler( Game game, Vector3 warningPosition );
	public event WarningEventHandler WarningEmitted;
	
	public void EmitWarning( Vector3 warningPosition )
	{	
		this.Director.Sounds.missileWarning.Play();
		
		if ( WarningEmitted != null )
			WarningEmitted( this, warningPosition );
	}
	
	/// <summary>
	/// Returns null without creating anything when the player may not use powerups. The
	/// multiple-powerups event fires only when at least two active powerups have different types.
	/// For example, two active powerups of the same type give a set of one type, and no event is
	/// fired.
	/// </summary>
	public Powerup UsePowerup( string guid, GamePlayer player )
	{
		if ( player.PowerupAllowed )
		{
			Powerup p = Powerups.CreatePowerUp(guid);
	        player.UsePowerup(this, p);
			
			if ( player.ActivePowerups == null || player.ActivePowerups.Count < 2 )
				return p;
			
			// The set is kept in a field and cleared instead of being reallocated on each call.
			if ( activePowerupTypesHashSet == null )
				activePowerupTypesHashSet = new HashSet<PowerupType>();
			else
				activePowerupTypesHashSet.Clear();
			
			for( int i = 0; i < player.ActivePowerups.Count; i++ ) 
				activePowerupTypesHashSet.Add( player.ActivePowerups[i].powerupType );
			
			if ( activePowerupTypesHashSet.Count > 1 )
			{
				this.Director.GameEventManager.FireEvent( GameEventType.MultiplePowerupsActivated );
			}
			
			return p;
		}
		else
			return null;
	}
	
	private HashSet< PowerupType > activePowerupTypesHashSet;

	/// <summary>
	/// Returns null, rather than throwing, when the stored state is not of type T; an unknown key
	/// still throws.
	/// </summary>
	public T GetGameState< T >( State state ) where T : GameState
	{
		return gameStates[state] as T;
	}
	
	private bool inBoostSelectionMode = false;
	public bool InBoostSelectionMode
	{
		get { return inBoostSelectionMode; }
		set 
		{
			if ( inBoostSelectionMode == value )
				return;
			
			inBoostSelectionMode = value;
            if ( InBoostSelectionModeChanged != null )
                InBoostSelectionModeChanged( this );
				
		}
	}
	
	#endregion
	
	public void SaveUserSettings()
	{
		this.Director.UserSettings.Save();
	}
	
	public event System.Action<Game> InBoostSelectionModeChanged;
	
	public event System.Action GameEventEmitted;
	public void EmitGameEvent()
	{
		if ( this.GameEventEmitted != null )
			this.GameEventEmitted();
	}
	
	public bool IsSpecialAbilityActive( SpecialAbility specialAbility )
	{
		// The board's ability is checked before the character's; either match is enough.
		if ( this.Director.UserSettings.Boards.Current.Definition.ability == specialAbility )
			return true;
		
		if ( this.Director.UserSettings.Characters.Current.Definition.Ability == specialAbility )
			return true;
		
		return false;
	}
	
	public MusicPlayer MusicPlayer { get; private set; }
	
	private string lastLoadedSkybox;
	
	/// <summary>
	/// Uses local device time: hours 06 through 18 count as day. For example, 18:59 is day, 19:00
	/// is night and 05:59 is night.
	/// </summary>
	public bool ShouldUseNightAtlas()
	{
		System.DateTime now = System.DateTime.Now;
		
		bool dayTime = now.Hour >= 06 && now.Hour < 19;
		
        return dayTime == false;
	}
}
#endregion
