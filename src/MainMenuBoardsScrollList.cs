using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuBoardsScrollList : MonoBehaviour
{
	public class Item
	{
		public BoardDefinition BoardDefinition;
		public bool IsPurchased;
	}

	public event Action<MainMenuBoardsScrollList> SelectedItemChanged;

	public Item SelectedItem { get { throw new NotImplementedException(); } }

	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public void Refresh() { throw new NotImplementedException(); }
	public void RefreshBoards() { throw new NotImplementedException(); }
	public void FocusBoard(BoardDefinition board) { throw new NotImplementedException(); }
}
