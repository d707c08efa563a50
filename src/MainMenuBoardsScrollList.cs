using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boards of the database to browse, cheapest first, with an ad slot, whose definition is
/// null, at the end; one of them is selected.
/// </summary>
public class MainMenuBoardsScrollList : MonoBehaviour
{
	public class Item
	{
		public BoardDefinition BoardDefinition;
		public bool IsPurchased;
	}

	public event Action<MainMenuBoardsScrollList> SelectedItemChanged;

	public UILabel positionLabel;

	private readonly List<Item> items = new List<Item>();

	private GameMenu gameMenu;

	private int selected = -1;

	public Item SelectedItem
	{
		get { return this.selected >= 0 ? this.items[this.selected] : null; }
	}

	public void Initialize(GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;
	}

	public void Refresh()
	{
		List<BoardDefinition> boards = new List<BoardDefinition>(this.gameMenu.Game.Director.boardDatabase.entities);
		boards.Sort((a, b) => a.ComparePurchasePrices(b));
		this.items.Clear();
		boards.ForEach(board => this.items.Add(new Item { BoardDefinition = board }));
		this.items.Add(new Item());
	}

	public void RefreshBoards()
	{
		foreach (Item item in this.items)
		{
			item.IsPurchased = item.BoardDefinition != null && this.gameMenu.Game.Director.UserSettings.Boards.GetEntityFromDefinition(item.BoardDefinition) != null;
		}
	}

	public void FocusBoard(BoardDefinition board)
	{
		this.Select(this.items.FindIndex(item => item.BoardDefinition == board));
	}

	private void Select(int index)
	{
		this.selected = index;
		this.positionLabel.text = string.Format("{0}/{1}", index + 1, this.items.Count);
		if (this.SelectedItemChanged != null)
		{
			this.SelectedItemChanged(this);
		}
	}

	/// <summary>
	/// The payload names the board to show; without one the next item is shown.
	/// </summary>
	private void BoardClicked(UIEvent e)
	{
		if (e.payload is string)
		{
			this.FocusBoard(this.gameMenu.Game.Director.boardDatabase.GetBoardFromName((string)e.payload));
		}
		else
		{
			this.Select((this.selected + 1) % this.items.Count);
		}
	}
}
