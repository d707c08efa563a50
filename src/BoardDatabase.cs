using System;
using System.Collections;
using System.Collections.Generic;

public class BoardDatabase : EntityDatabase<BoardDefinition>
{
	[Serializable]
	public class BoardType
	{
		public string Name;
		public string PluralisName;
		public Modifier ModifierType;
	}

	[Serializable]
	public class AbilityData
	{
		public SpecialAbility Ability;
		public string Description;
	}

	public List<AbilityData> abilities;

	/// <summary>
	/// Levels run from 0 to MaxLevel; going up from level L costs upgradeBasePrice +
	/// L * upgradePriceStep coins.
	/// </summary>
	public int MaxLevel;
	public int upgradeBasePrice;
	public int upgradePriceStep;

	/// <summary>
	/// A board with an in-app product is bought through the store, which grants it through
	/// BoardManager.TryHandleIAPPurchase; otherwise its coin price, else its bucks price, is taken
	/// and the board becomes the current one.
	/// </summary>
	public void BuyBoard(Game game, BoardDefinition board, Action<bool> callback)
	{
		FiberCtrl.Pool.Run(this.BuyBoardCr(game, board, callback), false);
	}

	private IEnumerator BuyBoardCr(Game game, BoardDefinition board, Action<bool> callback)
	{
		GameDirector director = game.Director;
		bool success = false;
		InAppProduct product = string.IsNullOrEmpty(board.PartialIAPIdentifier) ? null : director.InAppPurchaseManager.GetProductForIdentifier(InAppProductTactileInfo.IdentifierPrefix + board.PartialIAPIdentifier);
		if (product != null)
		{
			yield return director.InAppPurchaseManager.DoInAppPurchase(product, status => success = status == InAppPurchaseStatus.Succeeded);
		}
		else
		{
			if (board.Price.CoinPrice > 0)
			{
				yield return director.InAppPurchaseManager.DoSoftCurrencyPurchase(board.Price.CoinPrice, error => success = error == null);
			}
			else
			{
				yield return director.InAppPurchaseManager.DoHardCurrencyPurchase(board.Price.BucksPrice, error => success = error == null);
			}
			if (success)
			{
				director.UserSettings.Boards.Current = director.UserSettings.Boards.Create(board);
				director.GameEventManager.FireEvent(GameEventType.BuyBoard);
				game.SaveUserSettings();
			}
		}
		callback(success);
		if (success)
		{
			yield return AdProviderKiip.ShowBoardBoughtView(game, director.UserSettings.Boards.Current);
		}
	}

	/// <summary>
	/// Takes the coins for the board's next level and raises it, up to MaxLevel.
	/// </summary>
	public void UpgradeBoard(Game game, Board board, Action<bool> callback)
	{
		FiberCtrl.Pool.Run(this.UpgradeBoardCr(game, board, callback), false);
	}

	private IEnumerator UpgradeBoardCr(Game game, Board board, Action<bool> callback)
	{
		bool success = false;
		int price = this.GetUpgradePrice(board);
		if (board.Level < this.MaxLevel)
		{
			yield return game.Director.InAppPurchaseManager.DoSoftCurrencyPurchase(price, error => success = error == null);
		}
		if (success)
		{
			board.Level++;
			game.Director.GameEventManager.FireEvent(GameEventType.LevelUpBoard);
			game.SaveUserSettings();
		}
		callback(success);
		if (success)
		{
			yield return AdProviderKiip.ShowBoardLevelUpView(game, board, price);
		}
	}

	public int GetUpgradePrice(Board board)
	{
		return this.upgradeBasePrice + board.Level * this.upgradePriceStep;
	}

	/// <summary>
	/// Boards in the database of the same board type as the given one.
	/// </summary>
	public int CountBoardsOfType(BoardDefinition board)
	{
		return this.entities.FindAll(d => d.boardType.Name == board.boardType.Name).Count;
	}

	public BoardDefinition FindBoardDefinitionWithPartialInAppId(string partialId)
	{
		return this.entities.Find(d => !string.IsNullOrEmpty(d.PartialIAPIdentifier) && d.PartialIAPIdentifier.Contains(partialId));
	}

	public AbilityData GetAbilityData(SpecialAbility ability)
	{
		return this.abilities.Find(a => a.Ability == ability);
	}

	public BoardDefinition GetBoardFromName(string name)
	{
		return this.entities.Find(d => d.Name == name);
	}

	/// <summary>
	/// The first owned board of the class, else the first of the class in the database.
	/// </summary>
	public BoardDefinition GetFirstBoardOfClass(BoardManager boards, BoardDefinition.BoardClass boardClass)
	{
		List<BoardDefinition> ofClass = this.entities.FindAll(d => d.boardClass == boardClass);
		return ofClass.Find(d => boards.GetEntityFromDefinition(d) != null) ?? (ofClass.Count > 0 ? ofClass[0] : null);
	}

	/// <summary>
	/// The bonus every board of the board's type would give together at the given level.
	/// </summary>
	public float GetModifierTotalOfType(Game game, BoardDefinition board, int level)
	{
		float total = 0f;
		foreach (BoardDefinition definition in this.entities)
		{
			if (definition.boardType.Name == board.boardType.Name)
			{
				total += definition.GetModifierValue(game, level);
			}
		}
		return total;
	}
}
