using System.Collections.Generic;

public class BoardManager : EntityManager<BoardDefinition, Board>
{
	/// <summary>
	/// Owned boards of the same board type as the given one.
	/// </summary>
	public int CountBoardsOfType(BoardDefinition board)
	{
		return this.Entities.FindAll(b => b.Definition.boardType.Name == board.boardType.Name).Count;
	}

	/// <summary>
	/// The bonus all owned boards of the board's type give together.
	/// </summary>
	public float GetModifierValueOfType(Game game, BoardDefinition board)
	{
		float value = 0f;
		foreach (Board owned in this.Entities)
		{
			if (owned.Definition.boardType.Name == board.boardType.Name)
			{
				value += owned.GetModifierValue(game);
			}
		}
		return value;
	}

	/// <summary>
	/// Gives a board the player does not own, drawn by ProbabilityWeight, and makes it current.
	/// Nothing is given when every board is owned.
	/// </summary>
	public void GiveRandomBoard(BoardDatabase database)
	{
		List<BoardDefinition> unowned = database.entities.FindAll(d => this.GetEntityFromDefinition(d) == null);
		float total = 0f;
		unowned.ForEach(d => total += d.ProbabilityWeight);
		float pick = UnityEngine.Random.value * total;
		foreach (BoardDefinition definition in unowned)
		{
			pick -= definition.ProbabilityWeight;
			if (pick <= 0f || definition == unowned[unowned.Count - 1])
			{
				this.Current = this.Create(definition);
				return;
			}
		}
	}

	public bool IsEveryThingUpgraded(BoardDatabase database)
	{
		return this.Entities.TrueForAll(b => b.Level >= database.MaxLevel);
	}

	public bool TryHandleIAPPurchase(GameDirector director, InAppProduct product)
	{
		BoardDefinition definition = this.Database.entities.Find(d => CharacterManager.IsProductFor(product, d.PartialIAPIdentifier));
		if (definition == null || this.GetEntityFromDefinition(definition) != null)
		{
			return false;
		}
		this.Current = this.Create(definition);
		director.GameEventManager.FireEvent(GameEventType.BuyBoard);
		director.UserSettings.Save();
		return true;
	}
}
