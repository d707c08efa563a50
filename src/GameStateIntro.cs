using System.Collections;

/// <summary>
/// The state after loading, where the current character already stands on the start roof: a new
/// player goes straight into the tutorial run and anyone else to the menu.
/// </summary>
public class GameStateIntro : GameState
{
	protected override IEnumerator Logic()
	{
		this.game.CurrentState = this.game.Director.UserSettings.TutorialActive ? Game.State.Playing : Game.State.MainMenu;
		yield break;
	}
}
