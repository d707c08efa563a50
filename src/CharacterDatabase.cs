using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDatabase : EntityDatabase<CharacterDefinition>
{
	[Serializable]
	public class PowerupValue
	{
		public string Name;
		public float[] Values;
	}

	public List<PowerupValue> powerupValues;

	public void Initialize(ConfigurationManager configurationManager) { throw new NotImplementedException(); }
	public void LoadSkins() { throw new NotImplementedException(); }
	public void ApplyDefaultOutfitsForNonPurchasedCharacters(CharacterManager characters) { throw new NotImplementedException(); }
}
