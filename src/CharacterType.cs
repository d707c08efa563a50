/// <summary>
/// The ten playable characters, with values 0 to 9 in this order.
/// </summary>
public enum CharacterType
{
	Barry,
	Christy,
	Ernie,
	Feng,
	Kuro,
	Matt,
	Mia,
	Pepe,
	Rocky,
	Theo,
}
