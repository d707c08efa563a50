using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostDefinition : EntityDefinition<BoostDefinition>
{
	public GameObject Prefab;
	public ShopItemType shopItemType;
}
