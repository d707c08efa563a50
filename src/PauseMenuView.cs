/// <summary>
/// Pauses the run and shows the character's missions; the run goes on, or is left for the game
/// over.
/// </summary>
public class PauseMenuView : View, IGameView
{
	public MissionPanel missionPanel;

	private Game game;
	private bool finished;

	public void Initialize(GameMenu gameMenu)
	{
		this.game = gameMenu.Game;
	}

	public bool Finished
	{
		get { return this.finished; }
	}

	public void Show()
	{
		this.finished = false;
		this.game.Paused = true;
		this.missionPanel.Initialize(this.game, false, true);
	}

	private void ResumeClicked(UIEvent e)
	{
		this.finished = true;
		this.game.Paused = false;
	}

	private void QuitClicked(UIEvent e)
	{
		this.finished = true;
		this.game.Paused = false;
		this.game.GetGameState<GameStatePlaying>(Game.State.Playing).RemoveCoinsAndEnemies();
		this.game.CurrentState = Game.State.GameOver;
	}
}
