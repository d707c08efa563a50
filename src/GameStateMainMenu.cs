using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStateMainMenu : GameState
{
	public MainMenuCharacter ActiveCharacter { get { throw new NotImplementedException(); } }

	public void EnsureGameAnimationsLoadedForActiveCharacter() { throw new NotImplementedException(); }
	public void FocusCharacter(Character character) { throw new NotImplementedException(); }
	public void HideAllCharacters() { throw new NotImplementedException(); }
	public void UpdateCharacterBoards() { throw new NotImplementedException(); }
}
