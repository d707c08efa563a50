using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbilityDatabase : ScriptableObject
{
	public BoostBehaviour GetAbilityBoost(SpecialAbility ability) { throw new NotImplementedException(); }
}
