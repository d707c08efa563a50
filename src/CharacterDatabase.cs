using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDatabase : EntityDatabase<CharacterDefinition>
{
	/// <summary>
	/// A power-up's value at each upgrade level, indexed by PowerupType.
	/// </summary>
	[Serializable]
	public class PowerupValue
	{
		public string Name;
		public float[] Values;
	}

	public List<PowerupValue> powerupValues;

	/// <summary>
	/// Makes each character's skin from the prefab Skins/SkinName, kept hidden until a view or
	/// the run shows it.
	/// </summary>
	public void LoadSkins()
	{
		foreach (CharacterDefinition definition in this.entities)
		{
			GameObject skin = (GameObject)Instantiate(Resources.Load<GameObject>("Skins/" + definition.SkinName));
			skin.SetActive(false);
			definition.SkinModel = skin.GetComponent<GamePlayerSkin>();
		}
	}

	/// <summary>
	/// A character not owned shows its default outfit and an owned one the outfit it wears.
	/// </summary>
	public void ApplyDefaultOutfitsForNonPurchasedCharacters(CharacterManager characters)
	{
		foreach (CharacterDefinition definition in this.entities)
		{
			Character character = characters.Entities.Find(c => c.DefinitionID == definition.ID);
			if (character == null)
			{
				definition.ApplyDefaultOutfit();
			}
			else
			{
				character.Definition = definition;
				character.ApplyOutfit();
			}
		}
	}
}
