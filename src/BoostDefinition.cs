/*
 * A boost's data: the prefab made for a run and its shop item type.
 */
using System;
using UnityEngine;

[Serializable]
public class BoostDefinition : EntityDefinition<BoostDefinition>
{
	public GameObject Prefab;
	public ShopItemType shopItemType;
}
