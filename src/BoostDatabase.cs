/// <summary>
/// Boost definitions found by shop item type; the first match wins, and none gives null.
/// </summary>
public class BoostDatabase : EntityDatabase<BoostDefinition>
{
	public BoostDefinition GetDefinitionFromShopItemType(ShopItemType type)
	{
		return this.entities.Find(d => d.shopItemType == type);
	}
}
