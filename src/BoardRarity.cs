/// <summary>
/// Rarity grades for boards, with Common as 0 and Rare as 1.
/// </summary>
public enum BoardRarity
{
	Common,
	Rare,
}
