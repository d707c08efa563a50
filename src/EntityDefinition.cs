using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EntityDefinition<T> where T : EntityDefinition<T>
{
	public string ID;

	public ConfigurationManager ConfigurationManager { get; private set; }

	protected virtual void OnInitialize()
	{
	}
}
