using System.Collections.Generic;
using UnityEngine;

public class EntityDatabase<D> : ScriptableObject where D : EntityDefinition<D>
{
	public List<D> entities;

	/// <summary>
	/// Gives every definition the configuration that its prices and tokens are read from.
	/// </summary>
	public void Initialize(ConfigurationManager configurationManager)
	{
		for (int i = 0; i < this.entities.Count; i++)
		{
			this.entities[i].Initialize(configurationManager);
		}
	}

	public D GetDefinition(string id)
	{
		return this.entities.Find(d => d.ID == id);
	}
}
