using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu: the current character stands in the start scene on the current board while the
/// main menu view is shown; entering it again shows the menu's pop-ups.
/// </summary>
public class GameStateMainMenu : GameState
{
	private readonly Dictionary<CharacterDefinition, MainMenuCharacter> characters = new Dictionary<CharacterDefinition, MainMenuCharacter>();

	private bool firstTime = true;

	public MainMenuCharacter ActiveCharacter { get; private set; }

	/// <summary>
	/// The character stands ready from the start, as the tutorial's run begins where it stands.
	/// </summary>
	protected override void Initialize(Game game)
	{
		this.FocusCharacter(game.Director.UserSettings.Characters.Current);
		game.Director.UserSettings.Boards.OnCurrentChanged += this.BoardChanged;
	}

	/// <summary>
	/// A board chosen in the menu goes under the characters and is kept.
	/// </summary>
	private void BoardChanged()
	{
		if (this.Enabled)
		{
			this.UpdateCharacterBoards();
			this.game.SaveUserSettings();
		}
	}

	protected override void OnEnabled()
	{
		this.FocusCharacter(this.game.Director.UserSettings.Characters.Current);
		// The next run's camera starts from the start scene, not from where the last run ended.
		this.game.Player.SetPosition(this.ActiveCharacter.transform.position);
		this.game.ResetCameraAroundPlayer();
	}

	protected override IEnumerator Logic()
	{
		MainMenuView view = this.game.GameMenu.MainViews.ShowView<MainMenuView>();
		view.Show(this.firstTime);
		view.TryShowAnyPopups(this.firstTime);
		this.firstTime = false;
		while (true)
		{
			yield return null;
		}
	}

	public void EnsureGameAnimationsLoadedForActiveCharacter()
	{
		this.game.Director.UserSettings.Characters.Current.Definition.SkinModel.animationPlayer.Load(Resources.Load<AnimationDatabase>("Animations/Game"));
	}

	/// <summary>
	/// Shows only the character's menu figure, made on first use, wearing its skin and the current
	/// board.
	/// </summary>
	public void FocusCharacter(Character character)
	{
		this.HideAllCharacters();
		MainMenuCharacter menuCharacter;
		if (!this.characters.TryGetValue(character.Definition, out menuCharacter))
		{
			menuCharacter = new GameObject("MainMenuCharacter " + character.Definition.Name).AddComponent<MainMenuCharacter>();
			this.characters.Add(character.Definition, menuCharacter);
		}
		this.ActiveCharacter = menuCharacter;
		this.game.MusicPlayer.StartMenu(this.game.Music, character.Definition.Name);
		menuCharacter.Show(character.Definition.SkinModel, this.game.StartEnvironment.PlayerLocation.position);
		menuCharacter.SetBoard(this.game.Director.UserSettings.Boards.Current.Definition);
	}

	public void HideAllCharacters()
	{
		foreach (MainMenuCharacter character in this.characters.Values)
		{
			character.gameObject.SetActive(false);
		}
	}

	public void UpdateCharacterBoards()
	{
		foreach (MainMenuCharacter character in this.characters.Values)
		{
			character.SetBoard(this.game.Director.UserSettings.Boards.Current.Definition);
		}
	}
}
