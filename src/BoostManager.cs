using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostManager : EntityManager<BoostDefinition, Boost>
{
	public void AddAmountFromShopItemType(ShopItemType type, int amount) { throw new NotImplementedException(); }
	public int GetAmountFromShopItem(ShopItemType type) { throw new NotImplementedException(); }
	public Boost FindUnActivatedRandomBoost() { throw new NotImplementedException(); }
}
