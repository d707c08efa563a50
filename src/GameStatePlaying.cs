/*
 * Runs the in-game play state. When enabled it builds a new GameSession, or resumes the existing
 * one after a continue. Its Logic coroutine then steps a manually driven fiber, gameLoop, once per
 * unpaused frame. That fiber starts in NormalMode, which may first run the chopper reveal, the
 * tutorial or boost selection, and then loops controls, player, session and camera updates until
 * the player dies. Super skate runs on the same fiber and returns with a Goto to
 * NormalMode(false). DeathMode hands off to the falling state or to EndGame, where boosts or the
 * continue screen can cancel game over and re-enter Playing with isRessurecting set. A second
 * manual fiber, specialModulesLogic, hides or swaps the middle ground while the player crosses
 * street or pier modules of an additional level.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameStatePlaying : GameState
{
	GameSession session;
	Fibers.Fiber gameLoop;
	/// <summary>
	/// Horizontal distance added to the player's x to place the camera. MoveCamera eases it toward
	/// 1 while alive and toward -1 after death, and CreateNewGame forces it back to 1.
	/// </summary>
	float cameraOffset = 0;
	/// <summary>
	/// Seconds left of blending the camera away from the start-environment position. It is set to 1
	/// on a normal start and 0 when PlayThisLevel is set, and MoveCamera counts it down by
	/// deltaTime until it reaches zero.
	/// </summary>
	float cameraOffsetToEnvCamera = 0;
	Vector3 cameraStartPosition;
	/// <summary>
	/// Maps the remaining blend time to a weight. At 1 the camera sits at cameraStartPosition, and
	/// at 0 it purely follows the player.
	/// </summary>
	AnimationCurve cameraStartOffsetCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	/// <summary>
	/// Reused buffer that DeathMode refills with the Boundable of every spawned CloudBridge.
	/// </summary>
	BetterList<Boundable> cloudBridges = new BetterList<Boundable>();
	private PetBehaviour pet;
	/// <summary>
	/// Last score display value seen by UpdatePlayer, used to compute score deltas for events. It
	/// is reset to 0 for each new game.
	/// </summary>
	int lastScore;

	public GameStatePlaying()
	{
	}

	protected override void Initialize(Game game)
	{
		// Hands the player a reference to PlayerMovementSpeed, so its speed is read from this
		// state's rules each time it is queried.
		game.Player.MovementSpeed = PlayerMovementSpeed;

		isRessurecting = false;
	}


	void ApplicationWillEnterForeground()
	{
	}

	void ApplicationPaused(bool paused)
	{
		// Only a transition into the background pauses. Returning to the foreground does nothing
		// here, and no pause menu is shown while dead or while choosing boosts.
		if (paused == false)
			return;

		if (game.Player.IsDead)
			return;

		if (game.InBoostSelectionMode)
			return;

		game.GameMenu.OverlayViews.ShowView<PauseMenuView>().Show();
	}

	float PlayerMovementSpeed()
	{
		// A positive gap means the skate distance trails the camera distance, so the player gets
		// the catch-up multiplier.
		float distance = game.Session.CameraDistance - game.Session.SkateDistance;

		// During the first 20% of a stumble, catch-up is suppressed and speed ramps from 75% to
		// full. For example, progress 0.1 gives Lerp(0.75, 1, 0.5) = 0.875 times SkateSpeed times
		// MovementMultiplier.
		bool slowDownMove = game.Player.IsStumbling && game.Player.StumblingProgress < 0.2f;
		if (distance > 0 && !slowDownMove)
		{
			return game.Settings.SkateSpeed * game.Settings.SkateSpeedCatchUpMultiplier * game.MovementMultiplier;
		} else
		{
			return game.Settings.SkateSpeed * game.MovementMultiplier * (slowDownMove ? Mathf.Lerp(0.75f, 1, game.Player.StumblingProgress / 0.2f) : 1);
		}
	}

	bool IsPlayerDead()
	{
		// The dead flag always wins. Super skate is exempt from the lag rule, and otherwise
		// falling more than 3 units behind the camera distance counts as death. For example,
		// camera 103 and skate 99.5 gives 3.5 > 3, so the player is dead.
		if (game.Player.IsDead)
		{
			return true;
		}

		if (IsSuperSkate)
		{
			return false;
		}

		float distance = session.CameraDistance - session.SkateDistance;
		if (distance > 3)
		{
			return true;
		}

		return false;
	}

	bool HasPlayerFallen
	{
		get
		{
			// The player has fallen once below the level spawner's BottomAnchor. NormalMode and
			// DeathMode both check this.
			return game.Player.transform.position.y < game.LevelSpawner.BottomAnchor;
		}
	}

	protected override void OnEnabled()
	{
		// Every handler subscribed below is unsubscribed in OnDisabled.
		game.gameCamera.Reset();

		game.PausedChanged += PauseChanged;
		game.Player.Jumped += HandleGamePlayerJumped;
		UIGlobalEvents.OnPress += HandleUIGlobalEventsOnPress;

		ActivityManager.onNewIntentEvent += ApplicationWillEnterForeground;
		game.ApplicationPaused += ApplicationPaused;

		// A resurrection keeps the current session, pet and boosts, and only re-enables the game
		// camera and the in-game view. The other branch starts a whole new run.
		if (isRessurecting)
		{
			game.gameCamera.SetEnabled(true);
			game.GameMenu.MainViews.ShowView<InGameView>().Begin();
		} else
		{
			// The continue price starts over for each new run.
			continuePriceFactor = 0;

			cameraOffsetToEnvCamera = Game.PlayThisLevel == null ? 1 : 0;
			// Captured before CreateNewGame moves the camera to the player location, so the blend
			// in MoveCamera starts from where the start environment left the camera.
			cameraStartPosition = game.gameCamera.transform.position;

			CreateNewGame();

			Time.timeScale = 1;

			pet = game.Director.UserSettings.Pets.CurrentPet;
			if (pet != null)
			{
				pet.Begin(game, game.Player);
			}

			game.MusicPlayer.StartGame(game.Music);

			game.GameMenu.GetView<BoostView>().Show();

			game.Director.UserSettings.Tokens.BeginRun(game);
		}
	}

	void HandleGamePlayerJumped(GamePlayer player, int jumpCounter)
	{
		// Jump and double jump fire different events, chosen by the player's DoubleJump flag at
		// the moment of the jump.
		game.Director.GameEventManager.FireEvent(player.DoubleJump ? GameEventType.DoubleJump : GameEventType.Jump);
	}

	/// <summary>
	/// Set by any UI press and consumed by UpdateControls, so a tap that hit a UI element does not
	/// also make the player jump.
	/// </summary>
	bool uiWasPressed;

	void HandleUIGlobalEventsOnPress(GameObject gameObject, object value)
	{
		uiWasPressed = true;
	}

	protected override void OnDisabled()
	{
		UIGlobalEvents.OnPress -= HandleUIGlobalEventsOnPress;

		game.PausedChanged -= PauseChanged;
		game.Player.Jumped -= HandleGamePlayerJumped;

		game.gameCamera.SetEnabled(false);

		Time.timeScale = 1;

		if (pet != null)
		{
			pet.End();
		}

		ActivityManager.onNewIntentEvent -= ApplicationWillEnterForeground;
		game.ApplicationPaused -= ApplicationPaused;

		// Places the background effects using the height of the last spawned level element.
		if (game.backgroundEffects != null)
			game.backgroundEffects.SetPosition(5, game.LevelSpawner.GameElementSpawner.SpawnedPosition.y - 5);
	}

	void PauseChanged(Game game)
	{
		// This parameter shadows the game field. The skin animation freezes while paused, because
		// gameLoop is not stepped and would not advance it.
		game.Player.skinner.skin.animationPlayer.TimeScale = game.Paused ? 0 : 1;
	}

	void CreateNewGame()
	{
		session = new GameSession();

		// The two doubler checks below stack, so a board and a character that both have
		// StreakBonusDoubler give a multiplier of 4.
		session.StreakScoreMultiplier = 1;

		if (game.Director.UserSettings.Boards.Current.Definition.ability == SpecialAbility.StreakBonusDoubler)
		{
			session.StreakScoreMultiplier *= 2;
		}

		if (game.Director.UserSettings.Characters.Current.Definition.Ability == SpecialAbility.StreakBonusDoubler)
		{
			session.StreakScoreMultiplier *= 2;
		}

		// The first super-skate word comes from index 0. Later words use ActivatedCounter in
		// SuperSkateMode.
		session.SuperSkate.SetWord(game.Director.SuperSkateDatabase.GetNextWord(0));
		session.SuperSkate.AllLettersCollectedChanged += HandleSessionSuperSkateAllLettersCollectedChanged;
		session.StreakCompleted += HandleSessionStreakCompleted;
		session.GrindBonusCompleted += HandleSessionGrindBonusCompleted;
		// The session is published to game.Session before the spawners, player and camera are
		// reset, because PlayerMovementSpeed and UpdatePlayer read it through game.
		game.Session = session;

		// The level's first module is placed at the start environment's module spawn location.
		game.LevelSpawner.GameElementSpawner.Clear(game.StartEnvironment.ModuleSpawnLocation.position);
		game.MiddleGroundSpawner.GameElementSpawner.ClearWithDefaultLocation();

		game.ResetModules(true);

		MainMenuCharacter activeCharacter = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).ActiveCharacter;
		// The run begins where the main-menu character stands, so the switch from menu to game is
		// seamless.
		game.Player.SetPosition(activeCharacter.transform.position);
		game.Player.Reset(game.Settings);
		
		if (game.IsSpecialAbilityActive(SpecialAbility.TripleJump))
		{
			// Set after Player.Reset, so a triple-jump ability raises the jump count for this run.
			game.Player.MaxJumpCount = 3;

		}

		GameStateMainMenu gameStateMainMenu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
		gameStateMainMenu.EnsureGameAnimationsLoadedForActiveCharacter();

		game.Player.SwitchCharacter(game.Director.UserSettings.Characters.Current);
		game.Player.animator.GameStarted(game);
		game.gameCamera.transform.position = game.StartEnvironment.PlayerLocation.position;
		game.gameCamera.Reset();

		// Places the camera horizontally before the modules are updated from it. The smooth value
		// is unused when vertical movement is off.
		MoveCamera(1, false);

		UpdateCamera(false);

		game.ControlsEnabled = true;
		game.MovementMultiplier = 1;

		// Forced after MoveCamera so an offset eased toward -1 at a previous death does not carry
		// into the new run.
		cameraOffset = 1;

		game.Director.UserSettings.Characters.GameStarted(game);
		game.Director.UserSettings.Achievements.GameStated(game);

		game.Director.GameEventManager.FireEvent(GameEventType.GameStarted);
		if (game.ShouldUseNightAtlas())
			game.Director.GameEventManager.FireEvent(GameEventType.StartNightGame);
		// Reset so the first score change fires events with a delta measured from zero.
		lastScore = 0;
	}

	void HandleSessionGrindBonusCompleted(GameSession session, int grindScore)
	{
		game.Director.GameEventManager.FireEvent(GameEventType.Grind, grindScore);
	}

	void HandleSessionStreakCompleted(GameSession session, int bonusPoints, bool isCoinStreak)
	{
		if (isCoinStreak == false)
		{
			game.Director.GameEventManager.FireEvent(GameEventType.GetStreakBonusScore, bonusPoints);
		}
		game.Director.GameEventManager.FireEvent(GameEventType.StreakBonusActivated);
	}

	public void UpdateCamera(bool adjustForAnchorpointDifference)
	{
		// The smoothing is twice deltaTime. At 60 fps the camera closes about 3% of the vertical
		// gap per frame.
		MoveCamera(Time.deltaTime * 2, adjustForAnchorpointDifference);

		// Module spawning follows the camera. The flag also tells the modules whether to adjust
		// for anchor-point differences.
		game.UpdateModulesFromCamera(game.gameCamera.camera, game.Player.transform.position.x, adjustForAnchorpointDifference);
	}

	void MoveCamera(float smooth, bool moveUpAndDown)
	{
		Vector3 gameCameraPosition = game.gameCamera.transform.position;
		// Uses the offset before this frame's easing, so a change shows up on the next frame.
		gameCameraPosition.x = game.Player._transform.position.x + cameraOffset;
		// After death the offset drifts toward -1, leaving the camera one unit behind the player
		// instead of one ahead.
		cameraOffset = Mathf.Lerp(cameraOffset, game.Player.IsDead ? -1 : 1, Time.deltaTime*2f);
		gameCameraPosition.z = 0;

		if (moveUpAndDown)
		{
			float dest;
			// Prefers a zone height from the camera. Otherwise it uses the level spawner's current
			// start anchor, and with neither it keeps the current y.
			if (game.gameCamera.GetZoneHeight(out dest) == false)
			{
				dest = (game.LevelSpawner.HasCurrentStartAnchor) ? game.LevelSpawner.CurrentStartAnchor.y : gameCameraPosition.y;
			}

			gameCameraPosition.y = Mathf.Lerp(gameCameraPosition.y, dest, smooth);
		}

		if (cameraOffsetToEnvCamera > 0)
		{
			// Blends toward the start position by curve(remaining). For example, 0.5 seconds left
			// gives EaseInOut(0.5) = 0.5, so the camera is halfway between the follow position and
			// cameraStartPosition.
			gameCameraPosition = Vector3.Lerp(gameCameraPosition, cameraStartPosition, cameraStartOffsetCurve.Evaluate(cameraOffsetToEnvCamera));

			cameraOffsetToEnvCamera -= Time.deltaTime;
		}
		else
		{
			// Clamps the negative overshoot left by the last countdown step to zero.
			cameraOffsetToEnvCamera = 0;
		}

		game.gameCamera.transform.position = gameCameraPosition;
	}

	protected override IEnumerator Logic()
	{
		// The Manual bucket means gameLoop advances only through Step below.
		gameLoop = new Fibers.Fiber(NormalMode(true), Fibers.FiberBucket.Manual);

		// Ends gameLoop, and with it whatever mode is running, when Logic's own fiber exits.
		yield return new Fibers.Fiber.OnExit(() => {
			gameLoop.Terminate();
		});

		while (true)
		{
			// Skipping Step while paused freezes every gameplay mode at once. Module-change checks
			// still run every frame.
			if (game.Paused == false)
			{
				gameLoop.Step();
			}

			CheckForModuleChange();

			yield return null;
		}
	}

	Module lastModule;

	/// <summary>
	/// Detects a new current module by reference. Each new module sets whether the helicopter is
	/// allowed (not on office modules), and a non-office module from the playing level's additional
	/// level starts pier or street logic on specialModulesLogic.
	/// </summary>
	void CheckForModuleChange()
	{
		if (lastModule != game.LevelSpawner.GameElementSpawner.CurrentModule)
		{
			lastModule = game.LevelSpawner.GameElementSpawner.CurrentModule;

			if (lastModule != null)
			{
				bool officeModule = IsModuleOffice(lastModule);
				game.Helicopter.ChopperAllowed = !officeModule;

				if (game.settings.PlayingLevel.additionalLevel != null)
				{
					bool startAdditionalLevel = IsModuleInLevel(game.settings.PlayingLevel.additionalLevel, lastModule.ID) && !officeModule;

					if (startAdditionalLevel == true)
					{
						if (IsPierModule(lastModule) == true)
						{
							specialModulesLogic.Start(PierModuleLogic(game.LevelSpawner.GameElementSpawner.CurrentModuleInfo));
						}
						else
						{
							specialModulesLogic.Start(StreetModuleLogic(game.LevelSpawner.GameElementSpawner.CurrentModuleInfo));
						}
					}
				}
			}
		}

		// This is stepped every frame, including while paused. Its routines only wait on the
		// player's x, so they make no progress then.
		specialModulesLogic.Step();
	}

	bool IsModuleInLevel(Level level, string id)
	{
		// Linear search over every pool of the level, matching the module ID string exactly.
		for(int i=0; i<level.pools.Count; i++)
		{
			ModulePool modulePool = level.pools[i];

			for(int j=0; j<modulePool.modules.Count; j++)
			{
				if (modulePool.modules[j].module == id)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// A manual fiber stepped only from CheckForModuleChange.
	/// </summary>
	Fibers.Fiber specialModulesLogic = new Fibers.Fiber(Fibers.FiberBucket.Manual);

	public void TerminateSpecialModuleLogic()
	{
		// Ending it runs the OnExit registered by the running street or pier routine, which
		// restores the middle ground.
		specialModulesLogic.Terminate();
	}
	
	bool IsModuleOffice(Module module)
	{
		for (int i = 0; i < module.elements.Count; i++)
		{
			// Elements without a pool are skipped, and the first pool named BuildingOffice marks
			// the module as an office.
			if (module.elements[i].pool == null)
			{
				continue;
			}

			if (module.elements[i].pool.Name == "BuildingOffice")
			{
				return true;
			}
		}
		return false;
	}

	bool IsPierModule(Module module)
	{
		for (int i = 0; i < module.elements.Count; i++)
		{
			// Same scan as IsModuleOffice, but matching pools named BuildingPier.
			if (module.elements[i].pool == null)
			{
				continue;
			}

			if (module.elements[i].pool.Name == "BuildingPier")
			{
				return true;
			}
		}
		return false;
	}

	private IEnumerator StreetModuleLogic(ModuleGameElementSpawner.ModuleInfo streetModule)
	{
		// Visibility is restored both when the routine finishes and when it is terminated early.
		yield return new Fibers.Fiber.OnExit(() => {
			game.MiddleGroundSpawner.ModuleGameElementSpawner.Visible = true;
		});
		
		Vector3 startAnchorPosition = streetModule.position;
		// The end anchor is the placed position plus the module's anchor span. A module placed at
		// x=100 with a span of 40 hides the middle ground at 106 and shows it again at 131.
		Vector3 endAnchorPosition = streetModule.position + (streetModule.module.endAnchor - streetModule.module.startAnchor);

		float positionToDisableMiddleGround = startAnchorPosition.x+6;
		float positionToEnableMiddleGround = endAnchorPosition.x-9;

		while(game.Player._transform.position.x < positionToDisableMiddleGround)
		{
			yield return null;
		}

		game.MiddleGroundSpawner.ModuleGameElementSpawner.Visible = false;

		while (game.Player._transform.position.x < positionToEnableMiddleGround)
		{
			yield return null;
		}
	}

	private IEnumerator PierModuleLogic(ModuleGameElementSpawner.ModuleInfo pierModule)
	{
		// Settings are read once and captured by the OnExit closure.
		GameSettings settings = GameSettings.GetSettings();

		yield return new Fibers.Fiber.OnExit(() => {
			// On exit, the middle ground is rebuilt from the regular MiddleGroundLevel and updated
			// at once, so it is populated in the same frame.
			game.MiddleGroundSpawner.Reset();
			game.MiddleGroundSpawner.PushLevel(settings.MiddleGroundLevel, 0);
			game.MiddleGroundSpawner.Update(game.gameCamera.camera, game.Player._transform.position.x);
		});

		Vector3 startAnchorPosition = pierModule.position;
		Vector3 endAnchorPosition = pierModule.position + (pierModule.module.endAnchor - pierModule.module.startAnchor);

		float positionToDisableMiddleGround = startAnchorPosition.x + 4;
		float positionToEnableMiddleGround = endAnchorPosition.x -14;

		while (game.Player._transform.position.x < positionToDisableMiddleGround)
		{
			yield return null;
		}

		// From 4 units into the pier, the middle ground is swapped to AdditionalMiddleGroundLevel,
		// cleared at the pier's position. The swap lasts until 14 units before the pier's end,
		// when the routine ends and OnExit swaps it back.
		game.MiddleGroundSpawner.Reset();
		game.MiddleGroundSpawner.GameElementSpawner.Clear(pierModule.position);
		game.MiddleGroundSpawner.PushLevel(settings.AdditionalMiddleGroundLevel, 0);
		game.MiddleGroundSpawner.Update(game.gameCamera.camera, game.Player._transform.position.x);


		while (game.Player._transform.position.x < positionToEnableMiddleGround)
		{
			yield return null;
		}
	}

	bool IsSuperSkate
	{
		get
		{
			// True while every letter of the current word is collected. SuperSkateMode clears the
			// word during landing and sets the next one.
			return session.SuperSkate.AllLettersCollected;
		}
	}

	void UpdatePlayer()
	{
		// Shared per-frame step used by every mode: it advances the player and the session, then
		// turns distance and score changes into game events.
		game.Player.UpdatePlayer();

		game.Session.Update(game.Settings);

		if (game.Player.IsGrinding)
		{
			float grindScoreMultiplier = 1;

			if (game.Director.UserSettings.Characters.Current.Definition.Ability == SpecialAbility.GrindBonusExtra)
			{
				grindScoreMultiplier = game.Settings.GrindBonusAbilityMultiplier;
			}

			// Grind score per frame is score per second times deltaTime times the multiplier. For
			// example, 10 per second at 60 fps with a 2x ability gives about 0.33.
			game.Session.GiveGrind(game.Settings.GrindScorePerSecond * Time.deltaTime * grindScoreMultiplier, game.Settings.GrindBonusPctPerSecond);
		}

		if (game.Player.StandingStill == false)
		{
			// Camera distance advances at the nominal speed whenever the player is moving, while
			// skate distance follows actual velocity. Their difference drives catch-up speed and
			// the lag death in IsPlayerDead.
			game.Session.UpdateCameraDistance(game.Settings.SkateSpeed * game.MovementMultiplier * Time.deltaTime);
		}

		// Events fire only when the displayed whole meter changes. The delta can exceed 1 in a
		// single frame at high speed.
		int lastSkateDistanceDisplayValue = game.Session.SkateDistanceDisplayValue;
		game.Session.UpdateSkateDistance(game.Player.Velocity.x);

		int skateDistanceDisplayValue = game.Session.SkateDistanceDisplayValue;
		if (skateDistanceDisplayValue != lastSkateDistanceDisplayValue)
		{
			int meterDifferenceFromLast = skateDistanceDisplayValue - lastSkateDistanceDisplayValue;
			game.Director.GameEventManager.FireEvent(GameEventType.MeterSkated, meterDifferenceFromLast);
			for (int i = 0; i < game.Player.ActivePowerups.Count; i++)
			{
				game.Player.ActivePowerups[i].SkateDistanceChanged(meterDifferenceFromLast);
			}
			game.Director.GameEventManager.FireEvent(GameEventType.SkateMetersWithoutGrinding, meterDifferenceFromLast);
			if (game.Player.IsGrinding)
			{
				// The true argument makes this absolute: grinding resets the no-grinding meter
				// counter to 0 after the delta above was added.
				game.Director.GameEventManager.FireEvent(GameEventType.SkateMetersWithoutGrinding, 0, true);
				game.Director.GameEventManager.FireEvent(GameEventType.GrindMeters, meterDifferenceFromLast);
			}

			if (game.Session.CoinStreaksMissed == 0)
			{
				// Reports the absolute distance for as long as no coin streak has been missed.
				game.Director.GameEventManager.FireEvent(GameEventType.CollectEveryCoinForDistance, skateDistanceDisplayValue, true);
			}
		}

		int scoreDisplayValue = game.Session.ScoreDisplayValue;
		if (scoreDisplayValue != lastScore)
		{
			int scoreDeltaFromLast = scoreDisplayValue - lastScore;
			lastScore = scoreDisplayValue;

			// GetScore is sent as the absolute score. GetScoreWithoutPower adds the delta only
			// when no powerup is active, and is reset to 0 when any powerup other than Cloud is
			// active.
			game.Director.GameEventManager.FireEvent(GameEventType.GetScore, scoreDisplayValue, true);

			if (game.Player.ActivePowerups.Count > 0)
			{
				for (int i = 0; i < game.Player.ActivePowerups.Count; i++)
				{
					if (game.Player.ActivePowerups[i].powerupType != PowerupType.Cloud)
					{
						game.Director.GameEventManager.FireEvent(GameEventType.GetScoreWithoutPower, 0, true);
						break;
					}
				}
			}
			else
			{
				game.Director.GameEventManager.FireEvent(GameEventType.GetScoreWithoutPower, scoreDeltaFromLast);
			}
		}
	}

	void UpdateControls()
	{
		if (game.ControlsEnabled && uiWasPressed == false)
		{
			// With HoverJump, once the player's DoubleJump flag is set, taps no longer jump and
			// holding the button or Space keeps a minimum velocity. Before that, a press jumps as
			// normal.
			if (game.IsSpecialAbilityActive(SpecialAbility.HoverJump))
			{
				if (game.Player.DoubleJump)
				{
					var isDown = Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space);
					
					if (isDown)
					{
						game.Player.SetMinimumVelocity(game.Settings.HoverJumpMinimumVelocity);
					}
				}
				else if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
				{
					game.Player.Jump(false);
				}
				
			}
			else
			{
				if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
				{
					game.Player.Jump(false);
				}
			}
		}

		// Cleared on every call, so a UI press suppresses input for only one check.
		uiWasPressed = false;
	}

	IEnumerator NormalMode(bool showBoostSelection)
	{
		// The chopper reveal runs only at a fresh start. A return from super skate passes false
		// and skips both it and boost selection.
		if (isRessurecting == false && showBoostSelection)
		{
			yield return RevealChopperState();
		}

		// Undoes the vertical limits and zero gravity that super skate or boost selection may have
		// set.
		game.Player.LimitsEnabled = false;
		game.Player.GravityMultiplier = 1;

		if (isRessurecting == false)
		{
			if (game.Director.UserSettings.TutorialActive)
			{
				yield return Tutorial();
			}
			else if (showBoostSelection)
			{
				yield return BoostSelectionMode();
			}
		}
		else
		{
			yield return Ressurecting();
		}
		
		// Cleared after the resurrection routine, so a later death or a fresh enable is treated as
		// normal.
		isRessurecting = false;

		while (true)
		{
			UpdateControls();
			UpdatePlayer();

			if (pet != null)
			{
				pet.Step();
			}

			UpdateCamera(true);

			// Time scale grows with the session's TimeScaleDistance through the settings curve,
			// evaluated at twice that distance. The T and L keys scale it by 5 on top.
			float curveScale = game.settings.timeScaleCurve.Evaluate(game.Session.TimeScaleDistance*2);
			Time.timeScale = 1f + curveScale;
			if (Input.GetKey(KeyCode.T))
			{
				Time.timeScale *= 5f;
			}
			if (Input.GetKey(KeyCode.L))
			{
				Time.timeScale /= 5f;
			}

			// When DebugView.FlyPlayer is set, death checks are skipped entirely.
			if (DebugView.FlyPlayer == false)
			{
				if (IsPlayerDead() || HasPlayerFallen)
				{
					// DeathMode runs nested inside this loop. If it returns without changing
					// state, normal play resumes on the next frame.
					yield return DeathMode();
				}
				else
				{
					// The last grounded position is kept for RessurectGame to place the player
					// after a continue.
					lastAlivePosition = game.Player.LastGroundedPosition;
				}
			}

			yield return null;
		}
	}

	void HandleSessionSuperSkateAllLettersCollectedChanged(GameSessionSuperSkate superSkate)
	{
		if (superSkate.AllLettersCollected)
		{
			StartSuperSkateMode();
		}
	}

	void StartSuperSkateMode(bool force = false)
	{
		// In PlayThisLevel mode, super skate starts only when forced.
		if(Game.PlayThisLevel != null && !force)
		{
			return;
		}

		// Runs SuperSkateMode on gameLoop. At its end it returns to normal play through a Goto.
		gameLoop.Start(SuperSkateMode());
	}

	IEnumerator SuperSkateMoveCamera(Vector3 moveOffset, float duration, AnimationCurve curve, bool movePlayerToTop)
	{
		// Raises or lowers the camera by moveOffset over the given duration while its x keeps
		// tracking UpdateCamera. The player keeps its offset from the camera, or, with
		// movePlayerToTop, is blended to 2 units above the camera's starting height.
		Vector3 sourcePosition = game.gameCamera.transform.position;
		Vector3 destPosition = game.gameCamera.transform.position + moveOffset;

		Vector3 offset = game.Player.transform.position - sourcePosition;

		Vector3 topLeft = sourcePosition + new Vector3(0, 2, 0);
		topLeft.x = game.Player.transform.position.x;
		topLeft.z = game.Player.transform.position.z;

		Vector3 topLeftOffset = topLeft - sourcePosition;

		float timer = 0;
		while (true)
		{
			// Progress is the curve at the clamped time ratio. The loop runs one frame after the
			// timer passes duration, so the final frame uses curve(1).
			float progress = curve.Evaluate(Mathf.Clamp01(timer / duration));

			UpdatePlayer();
			UpdateCamera(false);

			// Refreshed each frame from UpdateCamera's result, so only y and z are interpolated.
			sourcePosition.x = game.gameCamera.transform.position.x;
			destPosition.x = sourcePosition.x;

			game.gameCamera.transform.position = Vector3.Lerp(sourcePosition, destPosition, progress);

			Vector3 playerPos = game.gameCamera.transform.position + (movePlayerToTop ? Vector3.Lerp(offset, topLeftOffset, progress) : offset);
			playerPos.x = game.Player.transform.position.x;
			playerPos.z = game.Player.transform.position.z;
			game.Player.transform.position = playerPos;
			game.Player.SetPosition(game.Player.transform.position);

			if (timer > duration)
			{
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator SetMoveSpeed(float dest, float duration)
	{
		float source = game.MovementMultiplier;

		float timer = 0;
		while (true)
		{
			// A linear ramp of MovementMultiplier. From 0.05 to 2 over 1 second, the value at 0.5
			// seconds is 1.025.
			game.MovementMultiplier = Mathf.Lerp(source, dest, Mathf.Clamp01(timer / duration));

			if (timer > duration)
			{
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator SuperSkateMode()
	{
		// Enters super skate: an intro on the ground, a 1-second rise, 9.5 seconds of flight, a
		// landing, then a Goto back to NormalMode.
		game.LoadGameElementAtlasAccordingToTime();

		game.LevelSpawner.ModuleGameElementSpawner.MinMaxAdjust = new Vector2(0, 10);

		game.MusicPlayer.PlayMusic(game.Music.SuperSkate);
		game.Director.GameEventManager.FireEvent(GameEventType.ActivateSuperSkate);

		for(int i=0; i<game.Player.ActivePowerups.Count; ++i)
		{
			Powerup powerup = game.Player.ActivePowerups[i];
			if (powerup is Jet)
				powerup.End();
		}

		if (game.Player.IsPowerUpActive(PowerupType.Magnet))
		{
			game.Director.GameEventManager.FireEvent(GameEventType.ActivateSuperSkateWhileMagnetIsActive);
		}

		game.Player.trailEffect.gameObject.SetActive(false);

		// Relays each coin pickup as a super-skate pickup event while the mode lasts.
		GameEventManager.EventHandler coinPickedUpEvent = new GameEventManager.EventHandler((GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute) =>
		{
			if (gameEvent == GameEventType.PickupCoin)
			{
				manager.FireEvent(GameEventType.PickupCoinsWhileInSuperSkate);
			}
		});
		game.Director.GameEventManager.OnEvent += coinPickedUpEvent;

		GamePlayer.HitEventHandler hit = new GamePlayer.HitEventHandler((GamePlayer player, GamePlayer.HitInfo hitInfo) => {
			// Zeroing damage makes the player unhurt by hits for the whole mode.
			hitInfo.Damage = 0;
		});

		game.Player.StopGrinding();
		game.Player.GrindingDisabled = true;
		game.Player.SuperSkateModeActive = true;

		game.Player.OnHit += hit;

		// This OnExit undoes the setup above both when the mode finishes and when the fiber is
		// terminated early.
		yield return new Fibers.Fiber.OnExit(() => {
			game.LevelSpawner.ModuleGameElementSpawner.MinMaxAdjust = Vector2.zero;
			game.Player.OnHit -= hit;
			game.Director.GameEventManager.OnEvent -= coinPickedUpEvent;
			game.MusicPlayer.StartGame(game.Music);
			game.Player.GrindingDisabled = false;
			game.Player.SuperSkateModeActive = false;
		});

		game.Director.Sounds.characterSuperSkateActivated.Play();

		game.Player.StandingStillDisabled = true;

		bool flyUpFinished = false;
		float zoomInDuration = 0.4f;

		SuperSkateView superSkateView = game.GameMenu.OverlayViews.PushView<SuperSkateView>();
		superSkateView.Show(0);

		// The animator gets a predicate that stays true until flyUpFinished is set in the
		// 0.8-second timed event, plus the intro length.
		game.Player.animator.BeginSuperSkate(() => {
			return !flyUpFinished;
		}, superSkateView.TotalDuration + zoomInDuration);

		game.Director.ParticleEffects.enemiesPuff.Play(game.transform.position, true);
		game.Director.ParticleEffects.shockwave.Play(game.transform.position, true);

		yield return game.gameCamera.AnimateToCamera(game.gameCamera.SuperSkateView, AnimationCurve.EaseInOut(0, 0, 1, 1), zoomInDuration, game.Player.transform.position.y + 0.6f, null);

		// The player nearly stops during the intro view. Its y is clamped below to the starting
		// height so it cannot sink.
		game.MovementMultiplier = 0.05f;

		float minY = game.Player.transform.position.y;

		float timer = superSkateView.TotalDuration + zoomInDuration;
		while (timer > 0)
		{
			timer -= Time.deltaTime;

			UpdatePlayer();
			Vector3 pos = game.Player.transform.position;
			pos.y = Mathf.Max(minY, pos.y);
			game.Player.transform.position = pos;
			UpdateCamera(false);

			yield return null;
		}

		game.MovementMultiplier = 1;
		game.Player.ResetStumble();
		game.Player.trailEffect.TurnOn();

		// The camera rises 27.5 units. targetPosition places the super-skate level just ahead,
		// cleared at target + (3, -1).
		Vector3 moveOffset = new Vector3(0, 27.5f, 0);
		Vector3 targetPosition = game.gameCamera.transform.position + moveOffset;

		// The flight limits are relative to the camera: the player stays between 1 unit below it
		// and 1.9 units above it.
		float min = -1;
		float max = 1.9f;

		ParticleSystem speedStreaks = null;

		Action<Game> handlePause = (g) =>
		{
			if (speedStreaks == null)
				return;

			if (g.Paused)
			{
				speedStreaks.Pause();
			}
			else
			{
				speedStreaks.Play();
			}
		};
		game.PausedChanged += handlePause;
		// Removed whenever super skate is left: through the Goto to normal mode, or early when the
		// playing state is left.
		yield return new Fibers.Fiber.OnExit(() => game.PausedChanged -= handlePause);

		// Runs concurrently: the 1-second camera rise, a view change and the level swap at 0.5
		// seconds, the speed ramp to SuperSkateMultiplierSpeed over 1 second, and at 0.8 seconds
		// the speed streaks, re-enabled grinding and the magnet ability.
		yield return FiberHelper.Compound(
			SuperSkateMoveCamera(moveOffset, 1, AnimationCurve.EaseInOut(0, 0, 1, 1), false),
			FiberAnimations.TimedEvent(0.5f, () => {
				game.gameCamera.AnimateCamera(game.gameCamera.SuperSkatePlayingView, 0.5f);
			}),
			FiberAnimations.TimedEvent(0.5f, () => {
				game.LevelSpawner.PushLevel(game.Settings.SuperSkateLevel, 0);
				game.LevelSpawner.GameElementSpawner.Clear(targetPosition + new Vector3(3, min, 0));
				game.UpdateModulesFromCamera(game.gameCamera.camera, game.Player.transform.position.x, false);
			}),
			SetMoveSpeed(game.Settings.SuperSkateMultiplierSpeed, 1),
			FiberAnimations.TimedEvent(0.8f, () => {
				flyUpFinished = true;

				speedStreaks = game.Director.ParticleEffects.superSkateSpeedField.Play(Vector3.zero, false);
				speedStreaks.transform.parent = game.gameCamera.transform;
				speedStreaks.transform.position = game.Player.transform.position + new Vector3(8, 0, 0);

				game.Player.GrindingDisabled = false;

				if (game.Director.UserSettings.Characters.Current.Definition.Ability == SpecialAbility.SuperSkateMagnet)
				{
					Powerup powerup = game.UsePowerup(game.Powerups.GetPowerupGUIDFromType(PowerupType.Magnet), game.Player);

					Magnet magnet = powerup as Magnet;
					if (magnet != null)
					{
						// Tightens and speeds up the magnet, but only if the granted powerup is
						// actually a Magnet.
						magnet.Range = 1.45f;
						magnet.Acceleration *= 2;
					}
				}
			})
		);

		// Flight lasts 9.5 seconds of scaled time, counted down in the loop below.
		float superSkateDuration = 9.5f;

		// Zero gravity multiplier, because vertical motion is set by hand below.
		game.Player.GravityMultiplier = 0;

		bool lastButtonDown = false;

		game.gameCamera.AnimateCamera(game.gameCamera.SuperSkatePlayingView, 1);

		while (true)
		{
			// The limits follow the camera every frame.
			game.Player.Limits = new Vector2(game.gameCamera.transform.position.y + min, game.gameCamera.transform.position.y + max);
			game.Player.LimitsEnabled = true;

			if (game.Paused && !speedStreaks.isPaused)
			{
				speedStreaks.Pause ();
			}
			else if (!game.Paused && speedStreaks.isPaused)
			{
				speedStreaks.Play ();
			}

			var device = InControl.InputManager.ActiveDevice;
			bool buttonDown = Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space) || device.Action1.IsPressed;

			Vector3 movement = game.Player.Movement;

			// A press edge raises vertical speed to at least SuperSkateImpulse. While held, speed
			// grows by SuperSkateUpwardsForce per second up to SuperSkateMaximumForce. Released,
			// SuperSkateGravity applies, floored at SuperSkateMaximumGravity. For example, a force
			// of 20 at 0.02 seconds adds 0.4 per frame.
			if (buttonDown != lastButtonDown)
			{
				lastButtonDown = buttonDown;
				if (buttonDown)
				{
					movement.y = Mathf.Max(movement.y, game.Settings.SuperSkateImpulse);
				}
			}

			if (buttonDown)
			{
				movement.y += game.Settings.SuperSkateUpwardsForce * Time.deltaTime;
				if (movement.y > game.Settings.SuperSkateMaximumForce)
				{
					movement.y = game.Settings.SuperSkateMaximumForce;
				}
			}
			else
			{
				movement.y += game.Settings.SuperSkateGravity * Time.deltaTime;
				if (movement.y < game.Settings.SuperSkateMaximumGravity)
				{
					movement.y = game.Settings.SuperSkateMaximumGravity;
				}
			}

			game.Player.Movement = movement;

			UpdatePlayer();
			UpdateCamera(false);

			superSkateDuration -= Time.deltaTime;
			if (superSkateDuration < 0)
			{
				break;
			}

			yield return null;
		}

		bool hasLanded = false;
		// The landing animation's predicate stays true until hasLanded is set after the descent.
		game.Player.animator.EndSuperSkate(() => {
			return !hasLanded;
		});

		game.Player.StopGrinding();

		// The landing spot is directly below the flight camera, 6 units back.
		Vector3 endPositon = game.gameCamera.transform.position - moveOffset + new Vector3(-6, 0, 0);

		game.Director.ParticleEffects.superSkateSpeedField.Despawn(speedStreaks, 0);
		game.Player.trailEffect.TurnOff();

		game.gameCamera.AnimateCamera(game.gameCamera.SuperSkateFallDownView, 0.5f);

		// Over the descent, the camera drops back with the player blended to the top offset. At
		// 0.75 seconds the word is cleared, the super-skate level is popped and the landing level
		// pushed, and the camera returns to normal over 1.5 seconds. The speed also ramps back to
		// 1.
		yield return FiberHelper.Compound(
			SuperSkateMoveCamera(-moveOffset, 1, game.Settings.SuperSkateLandCurve, true),
			FiberAnimations.TimedEvent(0.75f, () => {
				game.Session.SuperSkate.SetWord(null);

				game.LevelSpawner.PopLevel();
				game.LevelSpawner.GameElementSpawner.Clear(endPositon);
				game.LevelSpawner.PushLevel(game.Settings.SuperSkateLandingLevel, 6);
				game.LevelSpawner.Update(game.gameCamera.camera, game.Player.transform.position.x);

				game.gameCamera.AnimateToNormal(1.5f);
			}),
			SetMoveSpeed(1, 1)
		);

		// A strong downward push puts the player on the landing ground.
		game.Player.Movement = new Vector3(0, -10, 0);
		hasLanded = true;
		game.MovementMultiplier = 1;

		// The next word is chosen by ActivatedCounter. FrequentFlyer pre-collects one letter of
		// it.
		game.Session.SuperSkate.SetWord(game.Director.SuperSkateDatabase.GetNextWord(game.Session.SuperSkate.ActivatedCounter));
		if (game.IsSpecialAbilityActive(SpecialAbility.FrequentFlyer))
		{
			session.SuperSkate.CollectLetter();
		}

		game.Player.StandingStillDisabled = false;

		yield return new Fibers.Fiber.Goto(NormalMode(false));
	}

	IEnumerator DeathMode()
	{
		// On death, powerups are dropped and movement stops. The OnExit restores movement if play
		// resumes or the state is left.
		game.Player.ClearPowerups();

		game.MovementMultiplier = 0;

		yield return new Fibers.Fiber.OnExit(() => {
			game.MovementMultiplier = 1;
		});

		if (isRessurecting && !isRessurectingFromContinue)
		{
			game.Player.ClearBoosts();
		}

		game.GameMenu.MainViews.ClearViews();

		// When drowning, the water game-over view is used and the camera has no follow target.
		// Otherwise it follows the player.
		game.gameCamera.AnimateCamera(game.Player.IsDrowning ? game.gameCamera.GameOverInWaterCam : game.gameCamera.GameOverView, 1, game.Player.IsDrowning ? null : game.Player.transform);

		// A drowning player goes straight to EndGame. One who has fallen goes to FallingDown.
		// Otherwise, for 1.2 seconds, the player is checked against every cloud bridge, and being
		// inside one also switches to FallingDown.
		if (!game.Player.IsDrowning)
		{
			if (HasPlayerFallen == false)
			{
				cloudBridges.Clear();

				// collect the spawned cloud bridges
				var elements = game.LevelSpawner.GameElementSpawner.SpawnedElements;
				for (int i = 0; i < elements.size; ++i)
				{
					var cloudBridge = elements[i] as CloudBridge;
					if (cloudBridge != null)
					{
						cloudBridges.Add(cloudBridge.GetComponent<Boundable>());
					}
				}

				float timer = 1.2f;
				while (timer > 0)
				{
					bool insideBridge = false;
					for (int i = 0; i < cloudBridges.size; ++i)
					{
						var cb = cloudBridges[i];
						Vector3 p = cb.transform.InverseTransformPoint(game.Player.transform.position);
						// In the bridge's local space, being more than 1.6 below its top and
						// within its x bounds counts as inside.
						if (p.y < cb.Bounds.max.y + -1.6f)
						{
							if (p.x >= cb.Bounds.min.x && p.x <= cb.Bounds.max.x)
							{
								insideBridge = true;
								break;
							}
						}
					}

					if (insideBridge)
					{
						game.CurrentState = Game.State.FallingDown;
						yield break;
					}

					UpdatePlayer();
					UpdateCamera(false);

					timer -= Time.deltaTime;

					yield return null;
				}
			}
			else
			{
				game.CurrentState = Game.State.FallingDown;
				yield break;
			}
		}

		yield return EndGame(false, null);
	}


	/// <summary>
	/// Set by RessurectGame and read by OnEnabled and NormalMode to resume rather than restart.
	/// </summary>
	bool isRessurecting;
	/// <summary>
	/// True when the resurrection came from the continue screen. Only then does Ressurecting fly
	/// the player back.
	/// </summary>
	bool isRessurectingFromContinue;
	Vector3 lastAlivePosition;
	/// <summary>
	/// Counts hard-currency continues in this run. It sets the next continue's diamond price in
	/// EndGame.
	/// </summary>
	int continuePriceFactor = 0;

	IEnumerator Ressurecting()
	{
		// A rescue that was not from a continue needs no flight and returns at once.
		if (isRessurectingFromContinue == false)
		{
			yield break;
		}

		FlyLogic flyLogic = new FlyLogic(game, game.Player);

		game.Director.Sounds.continueClicked.Play();

		var rocketSoundLoop = game.Director.Sounds.powerupRocketLoop.Play();

		// The player takes no damage during the rescue flight. The handler is removed in OnExit.
		GamePlayer.HitEventHandler hitMethod = new GamePlayer.HitEventHandler((GamePlayer player, GamePlayer.HitInfo hitInfo) => {
			hitInfo.Damage = 0;
		});

		game.Player.OnHit += hitMethod;
		game.Player.IsResurrecting = true;

		// Land on the first module of the landing level
		Level levelToLandOn = game.Settings.SuperSkateLandingLevel;
		string moduleToLandOnID = levelToLandOn.pools[0].modules[0].module;

		// The landing level is pushed and the player moves at three times speed until it is
		// reached.
		game.LevelSpawner.PushLevel(levelToLandOn, 2);
		game.MovementMultiplier = 3;

		// On exit, enemies within radius 3 are bombed, the flight ends, and speed, hit damage and
		// the rocket sound are restored.
		yield return new Fibers.Fiber.OnExit(() => {
			game.Player.OnHit -= hitMethod;
			game.Player.IsResurrecting = false;

			BombLogic bl = new BombLogic(game);
			bl.BombEnemies(game.Player.transform.position, 3);

			flyLogic.End();

			game.MovementMultiplier = 1;

			if (rocketSoundLoop != null)
			{
				GameObject.Destroy(rocketSoundLoop.gameObject);
				rocketSoundLoop = null;
			}
		});

		game.Player.StandingStillDisabled = true;
		UpdatePlayer();

		float timer = 3;
		flyLogic.Begin(game.Player.transform.position, timer, true, true);

		BombLogic bombLogic = new BombLogic(game);
		// Clears enemies in radius 9 around the takeoff point.
		bombLogic.BombEnemies(game.Player.transform.position, 9);
		while (true)
		{
			UpdatePlayer();
			UpdateCamera(true);

			Vector3 wantedPlayerPosition = game.gameCamera.transform.TransformPoint(new Vector3(0, 1, 0));

			// Steers toward a point one unit above the camera's center. The loop ends once the
			// current module is the landing level's first module and the flight reports ground
			// below.
			flyLogic.FlyTowards(wantedPlayerPosition);

			if (game.LevelSpawner.GameElementSpawner.CurrentModule != null && game.LevelSpawner.GameElementSpawner.CurrentModule.ID == moduleToLandOnID)
			{
				if (flyLogic.IsAboveGround())
				{
					break;
				}
			}

			timer -= Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator BoostSelectionMode()
	{
		BoostView boostView = game.GameMenu.GetView<BoostView>();

		// don't change camera in PlayThisLevel mode
		if (Game.PlayThisLevel != null)
		{
			yield break;
		}

		bool anyBoostsAdded = false;
		// Each free-boost ability adds one boost to the stock, and the buttons are refreshed only
		// if something was added.
		if (game.IsSpecialAbilityActive(SpecialAbility.FreeHeadStart))
		{
			game.Director.UserSettings.Boosts.AddAmountFromShopItemType(ShopItemType.Headstart, 1);
			anyBoostsAdded = true;
		}

		if (game.IsSpecialAbilityActive(SpecialAbility.FreeShield))
		{
			game.Director.UserSettings.Boosts.AddAmountFromShopItemType(ShopItemType.Shield, 1);
			anyBoostsAdded = true;
		}

		if (anyBoostsAdded)
		{
			boostView.boostMenu.UpdateButtons();
		}

		game.gameCamera.AnimateCamera(game.gameCamera.BoostModuleView, 1);

		// During selection the player is kept at or above y 0.
		game.Player.Limits = new Vector2(0, float.MaxValue);
		game.Player.LimitsEnabled = true;
		game.InBoostSelectionMode = true;

		float oldTimeScale = Time.timeScale;
		float timeScaleWhenPaused = oldTimeScale;

		// While paused the time scale is set to 1 so menus run normally, and the slowed value is
		// restored on unpause.
		Action<Game> pauseChanged = (g) =>
		{
			if (g.Paused)
			{
				timeScaleWhenPaused = Time.timeScale;
				Time.timeScale = 1;
			}
			else
			{
				Time.timeScale = timeScaleWhenPaused;
			}
		};
		game.PausedChanged += pauseChanged;

		yield return new Fibers.Fiber.OnExit(() => {
			game.InBoostSelectionMode = false;
			game.gameCamera.AnimateToNormal(1);
			game.Player.LimitsEnabled = false;
			Time.timeScale = oldTimeScale;
			game.PausedChanged -= pauseChanged;
		});

		float timeScaleTarget = 0.5f;

		float duration = 3;
		float timer = 0;

		// Go ends the wait by jumping the timer to the full 3 seconds.
		boostView.OnGoClicked = delegate
		{
			timer = duration;
			timeScaleTarget = oldTimeScale;
		};

		while (timer < duration)
		{
			if (timer > 1.0f)
			{
				boostView.ShowSkip();
			}

			// The first 0.2 seconds run at full speed before the slowdown starts, and a zero time
			// scale is skipped so the division below never divides by zero.
			if (Time.timeScale > 0 && timer > 0.2f)
			{
				// Dividing by timeScale makes the easing follow real time, because deltaTime is
				// scaled. At 60 fps with scale 1, about 20% of the gap toward 0.5 closes per
				// frame.
				Time.timeScale = Mathf.Lerp(Time.timeScale, timeScaleTarget, 12 * (Time.deltaTime / Time.timeScale));
			}

			UpdatePlayer();
			UpdateCamera(false);

			timer += Time.deltaTime;

			yield return null;
		}

		int boostActivatedCounter = 0;
		for (int i = 0; i < game.Director.UserSettings.Boosts.Entities.Count; ++i)
		{
			Boost boost = game.Director.UserSettings.Boosts.Entities[i];
			// Each activated boost with stock is used once. It stays activated only while stock
			// remains.
			if (boost.Amount > 0 && boost.IsActivated)
			{
				boost.Amount--;
				boost.IsActivated = boost.Amount > 0;

				GameObject go = (GameObject)Instantiate(boost.Definition.Prefab);
				game.Player.ActivateBoost(game, go.GetComponent<BoostBehaviour>());

				boostActivatedCounter++;
			}
		}

		if (boostActivatedCounter > 0)
		{
			game.SaveUserSettings();
			// If every boost entry was activated this run, the all-boosts event fires.
			if(boostActivatedCounter >= game.Director.UserSettings.Boosts.Entities.Count)
			{
				game.Director.GameEventManager.FireEvent(GameEventType.ActivateAllBoostsInAGame);
			}
		}

		var shield = game.Player.GetActiveBoost<ShieldBoost>();
		if(shield == null)
		{
			// With no shield chosen, RegenerateShield adds one in the deactivated state. A chosen
			// shield is activated.
			if(game.IsSpecialAbilityActive(SpecialAbility.RegenerateShield))
			{
				var def = game.Director.boostDatabase.GetDefinitionFromShopItemType(ShopItemType.Shield);
				GameObject go = (GameObject)Instantiate(def.Prefab);
				shield = go.GetComponent<ShieldBoost>();
				game.Player.ActivateBoost(game, shield);
				shield.Deactivate();
			}
		}
		else
		{
			shield.Activate();
		}

		{
			// Character and board abilities may each map to a boost, which is activated when
			// present.
			BoostBehaviour abilityBoost = game.Director.abilityDatabase.GetAbilityBoost(game.Director.UserSettings.Characters.Current.Definition.Ability);
			if (abilityBoost != null)
			{
				game.Player.ActivateBoost(game, abilityBoost);
			}
		}

		{
			BoostBehaviour abilityBoost = game.Director.abilityDatabase.GetAbilityBoost(game.Director.UserSettings.Boards.Current.Definition.ability);
			if (abilityBoost != null)
			{
				game.Player.ActivateBoost(game, abilityBoost);
			}
		}

		if (game.IsSpecialAbilityActive(SpecialAbility.FrequentFlyer))
		{
			// FrequentFlyer starts each run with one super-skate letter already collected.
			session.SuperSkate.CollectLetter();
		}
	}

	public void RemoveCoinsAndEnemies()
	{
		var elements = game.LevelSpawner.GameElementSpawner.SpawnedElements;
		for (int i = 0; i < elements.size; ++i)
		{
			// Each spawned enemy explodes and each coin is picked up with false, clearing the
			// screen before game over.
			var element = elements[i];
			var enemy = element as IEnemy;

			if (enemy != null)
			{
				enemy.Explode();
			}

			var coin = element as Coin;
			if (coin != null)
			{
				coin.Pickup(false);
			}
		}
	}

	/// <summary>
	/// Polled once per frame before game over, until it returns true.
	/// </summary>
	public delegate bool EndGameWaiter();

	public IEnumerator EndGame(bool repositionPlayer, EndGameWaiter endGameWaiter)
	{
		bool shouldCancel = false;

		/*
		Go through boosts and see if one will cancel the game over
		Use higher priority boosts first!
		*/
		game.Player.ActiveBoosts.Sort((BoostBehaviour a, BoostBehaviour b) =>
		{
			// Sorted in descending priority. Every boost's OnGameOver is still called after one
			// has set cancel.
			return b.OnGameOverPriority().CompareTo(a.OnGameOverPriority());
		});

		for (int i = 0; i < game.Player.ActiveBoosts.Count; i++)
		{
			game.Player.ActiveBoosts[i].OnGameOver(ref shouldCancel);
		}

		/*
		hide the shield for the animations
		*/
		var shield = game.Player.GetActiveBoost<ShieldBoost>();
		if (shield != null)
		{
			shield.ShowVisuals(false);
		}

		bool continueClicked = false;
		if (!shouldCancel)
		{
			/*
			Show continue screen
			*/
			ShopItem shopItem = new ShopItem();
			// The price is 1 doubled min(factor+1, 4) times: 2 for the first continue, then 4, 8,
			// and 16 from the fourth continue on.
			shopItem.Type = ShopItemType.LabelSplitter;
			shopItem.DiamondPrice = 1;
			for (int i = 0; i < Mathf.Min(continuePriceFactor + 1, 4); ++i)
			{
				shopItem.DiamondPrice *= 2;
			}

			// Normal speed for the continue screen, whatever the gameplay time scale was.
			Time.timeScale = 1;

			bool finished = false;
			
			ContinueView.ContinueType continueTypeUsed = ContinueView.ContinueType.None;
			game.GameMenu.OverlayViews.ShowView<ContinueView>().Show(delegate(ContinueView.ContinueType continueType)
			{
				continueTypeUsed = continueType;
				// Only the hard-currency choice raises the price of the next continue.
				continueClicked = continueType != ContinueView.ContinueType.None;
				finished = true;

				if (continueType == ContinueView.ContinueType.HardCurrency)
				{
					continuePriceFactor++;
				}
			}, shopItem);

			while (finished == false)
			{
				// Only the camera updates while the screen waits, so the scene does not freeze.
				UpdateCamera(false);

				yield return null;
			}

			if (continueClicked)
			{
				session.ContinuesUsed++;
				game.Director.Analytics.LogContinueUsed(continueTypeUsed);
				game.Director.GameEventManager.FireEvent(GameEventType.BuyContinue);
				// A used continue cancels game over just as a boost would.
				shouldCancel = true;
			}
		}

		if (!shouldCancel)
		{
			if (endGameWaiter != null)
			{
				while (true)
				{
					if (endGameWaiter())
					{
						break;
					}

					yield return null;
				}
			}

			// Game over: wait for the optional waiter, clear coins and enemies, report the
			// distance, then enter the GameOver state.
			RemoveCoinsAndEnemies();

			game.Director.GameEventManager.FireEvent(GameEventType.DieAt, session.SkateDistanceDisplayValue);

			game.CurrentState = Game.State.GameOver;
		}
		else
		{
			// Cancelled: the death type is reset, the game is resurrected, and the shield hidden
			// for the animations is shown again.
			game.Session.ResetDeathType();
			RessurectGame(repositionPlayer, continueClicked);

			if (shield != null)
			{
				shield.ShowVisuals(true);
			}
		}
	}


	void RessurectGame(bool repositionPlayer, bool fromContinue)
	{
		isRessurecting = true;
		isRessurectingFromContinue = fromContinue;

		if (repositionPlayer)
		{
			// One unit above the last grounded position. Setting camera distance to skate distance
			// clears the lag, so IsPlayerDead does not fire at once.
			game.Player.transform.position = lastAlivePosition + new Vector3(0, 1, 0);
			game.Session.CameraDistance = game.Session.SkateDistance;
		}
		
		game.Player.HitPoints = 1;

		
		// Requests Playing with isRessurecting set, so OnEnabled resumes the current session and
		// NormalMode runs Ressurecting.
		game.CurrentState = Game.State.Playing;
	}

	IEnumerator Tutorial()
	{
		if (Game.PlayThisLevel != null)
		{
			yield break;
		}

		// Runs until tutorial.Run returns true. OnExit ends the tutorial even if the fiber stops
		// early.
		GameTutorial tutorial = new GameTutorial();

		yield return new Fibers.Fiber.OnExit(() => {
			tutorial.End();
		});

		tutorial.Start(game);

		while (true)
		{
			UpdateControls();
			UpdatePlayer();

			if (tutorial.Run())
			{
				break;
			}

			UpdateCamera(true);

			yield return null;
		}
	}

	IEnumerator RevealChopperState()
	{
		// The start-environment camera renders the reveal, and the game camera takes over at the
		// end.
		game.gameCamera.SetEnabled(false);

		game.StartEnvironment.camera.enabled = true;

		game.gameCamera.transform.position = new Vector3(2, 0, 0);

		MainMenuCharacter startedCharacter = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).ActiveCharacter;

		game.GameMenu.MainViews.ClearViews();

		// For the first five frames, delta time is capped at 1/60 second, so a slow first frame
		// does not skip animation. The cap is then 0.1.
		Time.maximumDeltaTime = 0.016666668f;
		FiberAnimations.MaxDeltaTime = 0.016666668f;
		for (int i = 0; i < 5; i++)
		{
			Time.maximumDeltaTime = 0.016666668f;
			FiberAnimations.MaxDeltaTime = 0.016666668f;
			yield return null;
		}

		Time.maximumDeltaTime = 0.1f;
		FiberAnimations.MaxDeltaTime = 0.1f;

		// The player controller is off while the menu character starts skating, and is turned back
		// on after the reveal.
		game.Player.controller.enabled = false;
		startedCharacter.StartSkating();

		if (Game.PlayThisLevel == null)
		{
			yield return FiberHelper.Wait(0.5f);

			// boards of any class but the first take longer to reveal the helicopter
			float additionalTime = (int)game.Director.UserSettings.Boards.Current.Definition.boardClass == 0 ? 0.0f : 0.5f;

			game.Helicopter.gameObject.SetActive(true);
			// The helicopter reveal takes 1.6 seconds and runs alongside the camera move, which is
			// longer by additionalTime.
			yield return FiberHelper.Compound(game.Helicopter.RevealAnimation(game.StartEnvironment.helicopterStartPosition.position, game.StartEnvironment.helicopterEndPosition.position, 1.6f), AnimateCamera(additionalTime));

			yield return FiberHelper.Wait(0.1f);
		}
		else
		{
			game.Helicopter.gameObject.SetActive(true);
		}

		game.Player.controller.enabled = true;
		startedCharacter.PlayingStarted();

		game.StartEnvironment.camera.enabled = false;

		game.gameCamera.SetEnabled(true);

		game.Helicopter.GameStarted(game);

		game.GameMenu.MainViews.ShowView<InGameView>().Begin();

		// The menu characters are hidden one second later on a pooled fiber, independent of
		// gameLoop.
		FiberCtrl.Pool.Run(FiberAnimations.TimedEvent(1.0f, () => {
			game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).HideAllCharacters();
		}), false);
	}

	IEnumerator AnimateCamera(float additionalTime)
	{
			// Camera move in two parts: idle to the chopper view in 1 second, a 0.42-second hold,
			// then the chopper view to the game camera in 0.5 seconds plus the extra time.
			AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
			yield return FiberAnimations.AnimateCamera(
							game.StartEnvironment.camera,
							game.StartEnvironment.IdleCamera,
							game.StartEnvironment.LookAtChopper,
							1,
							curve, curve, curve);

			game.StartEnvironment.LookingAtChopper();

			yield return new Fibers.Fiber.Wait(0.42f);

			yield return FiberAnimations.AnimateCamera(
				game.StartEnvironment.camera,
				game.StartEnvironment.LookAtChopper,
				game.gameCamera.camera,
				0.5f + additionalTime,
				curve, curve, curve);
	}
}
