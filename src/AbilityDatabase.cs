using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boosts that board and character abilities bring to every run.
/// </summary>
public class AbilityDatabase : ScriptableObject
{
	[Serializable]
	public class AbilityBoost
	{
		public SpecialAbility ability;
		public GameObject prefab;
	}

	public List<AbilityBoost> boosts;

	/// <summary>
	/// A new instance of the ability's boost, or null when the ability brings none.
	/// </summary>
	public BoostBehaviour GetAbilityBoost(SpecialAbility ability)
	{
		AbilityBoost boost = this.boosts.Find(b => b.ability == ability);
		return boost != null ? ((GameObject)Instantiate(boost.prefab)).GetComponent<BoostBehaviour>() : null;
	}
}
