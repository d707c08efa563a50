using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetDefinition : EntityDefinition<PetDefinition>
{
	public GameObject Prefab;
	public int CoinPrice;
}
