using System.Collections;

/// <summary>
/// The state after loading: the current character takes its place on the start roof, then a new
/// player goes straight into the tutorial run and anyone else to the menu.
/// </summary>
public class GameStateIntro : GameState
{
	protected override IEnumerator Logic()
	{
		this.game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).FocusCharacter(this.game.Director.UserSettings.Characters.Current);
		this.game.CurrentState = this.game.Director.UserSettings.TutorialActive ? Game.State.Playing : Game.State.MainMenu;
		yield break;
	}
}
