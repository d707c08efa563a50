using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuBoardsUpgradeButton : MonoBehaviour
{
	public event Action<MainMenuBoardsUpgradeButton> BuyClicked;
	public event Action<MainMenuBoardsUpgradeButton> UpgradeClicked;

	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public void UpdateBoard(Board board, BoardDefinition boardDefinition) { throw new NotImplementedException(); }
}
