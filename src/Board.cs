/// <summary>
/// Adds a persisted level to a board definition and derives the board's modifier value from it.
/// </summary>
public class Board : Entity<Board, BoardDefinition>
{
	[JsonSerializable("level")]
	public int Level
	{
		get;
		set;
	}

	public float GetModifierValue(Game game)
	{
		return this.Definition.GetModifierValue(game, this.Level);
	}
}
