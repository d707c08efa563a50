/*
 * Keeps the player's boost counts: a shop purchase adds to a boost's amount and makes its entry
 * first when it is missing, and a random boost not yet activated can be drawn.
 */
using System.Collections.Generic;

public class BoostManager : EntityManager<BoostDefinition, Boost>
{
	/// <summary>
	/// A new boost entry starts with one boost.
	/// </summary>
	public override Boost Create(BoostDefinition definition)
	{
		Boost boost = base.Create(definition);
		boost.Amount = 1;
		return boost;
	}

	public void AddAmountFromShopItemType(ShopItemType type, int amount)
	{
		BoostDefinition definition = ((BoostDatabase)this.Database).GetDefinitionFromShopItemType(type);
		Boost boost = this.GetEntityFromDefinition(definition);
		if (boost == null)
		{
			boost = this.Create(definition);
			// Create starts the amount at 1, so it is reset to 0 here; otherwise a first purchase
			// of 3 would leave 4.
			boost.Amount = 0;
		}
		boost.Amount += amount;
	}

	public int GetAmountFromShopItem(ShopItemType type)
	{
		Boost boost = this.Entities.Find(b => b.Definition.shopItemType == type);
		return boost != null ? boost.Amount : 0;
	}

	/// <summary>
	/// Null when every boost is switched on.
	/// </summary>
	public Boost FindUnActivatedRandomBoost()
	{
		List<Boost> boosts = this.Entities.FindAll(b => !b.IsActivated);
		// Range with int bounds excludes its upper bound.
		return boosts.Count > 0 ? boosts[UnityEngine.Random.Range(0, boosts.Count)] : null;
	}
}
