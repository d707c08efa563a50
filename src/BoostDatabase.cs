using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostDatabase : EntityDatabase<BoostDefinition>
{
	public void Initialize(ConfigurationManager configurationManager) { throw new NotImplementedException(); }
	public BoostDefinition GetDefinitionFromShopItemType(ShopItemType type) { throw new NotImplementedException(); }
}
