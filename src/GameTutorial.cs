using UnityEngine;

/// <summary>
/// The first run's lessons on the tutorial levels. A fall puts the skater back on the last roof
/// instead of ending the run; reaching a module of the normal level completes the tutorial and opens
/// the full game.
/// </summary>
public class GameTutorial
{
	private Game game;
	private Module lastModule;
	private bool completed;

	public void Start(Game game)
	{
		this.game = game;
	}

	public bool Run()
	{
		GamePlayer player = this.game.Player;
		GameSession session = this.game.Session;
		if (player.IsDead || player.transform.position.y < this.game.LevelSpawner.BottomAnchor || session.CameraDistance - session.SkateDistance > 3f)
		{
			player.HitPoints = 1;
			player.ResetStumble();
			player.Movement = Vector3.zero;
			player.SetPosition(player.LastGroundedPosition + new Vector3(-1f, 1f, 0f));
			session.CameraDistance = session.SkateDistance;
			session.ResetDeathType();
		}

		Module module = this.game.LevelSpawner.GameElementSpawner.CurrentModule;
		if (module != null && module != this.lastModule)
		{
			this.lastModule = module;
			this.completed = !this.IsTutorialModule(module.ID);
			this.game.Director.Sounds.tutorialStepTick.Play();
		}
		return this.completed;
	}

	private bool IsTutorialModule(string moduleID)
	{
		foreach (Level level in this.game.Settings.TutorialLevels)
		{
			if (level.IsModuleInLevel(moduleID))
			{
				return true;
			}
		}
		return false;
	}

	public void End()
	{
		if (!this.completed)
		{
			return;
		}
		this.game.Director.UserSettings.TutorialActive = false;
		this.game.SaveUserSettings();
		this.game.Director.InitializeAdProviders();
		this.game.Director.Initialize();
	}
}
