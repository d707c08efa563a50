using System.Collections;

/// <summary>
/// The state after loading: a new player goes straight into the tutorial run, anyone else to the
/// menu.
/// </summary>
public class GameStateIntro : GameState
{
	protected override IEnumerator Logic()
	{
		this.game.CurrentState = this.game.Director.UserSettings.TutorialActive ? Game.State.Playing : Game.State.MainMenu;
		yield break;
	}
}
