/*
 * Base for database definitions: Initialize stores the configuration manager, then calls the
 * OnInitialize hook.
 */
using System;

[Serializable]
public class EntityDefinition<T> where T : EntityDefinition<T>
{
	public string ID;

	public ConfigurationManager ConfigurationManager { get; private set; }

	public void Initialize(ConfigurationManager configurationManager)
	{
		this.ConfigurationManager = configurationManager;
		this.OnInitialize();
	}

	protected virtual void OnInitialize()
	{
	}
}
