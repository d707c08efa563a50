/*
 * Settings for one pet: the prefab PetManager instantiates for a run, and its coin price.
 */
using System;
using UnityEngine;

[Serializable]
public class PetDefinition : EntityDefinition<PetDefinition>
{
	public GameObject Prefab;
	public int CoinPrice;
}
