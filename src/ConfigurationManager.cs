using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the configuration: the one shipped in Resources/Configuration.json until a newer one
/// loads. One that does not read keeps the last good configuration.
/// </summary>
public class ConfigurationManager
{
	public event Action<Configuration> ConfigurationUpdated;

	public ConfigurationManager(CloudClient cloudClient)
	{
		this.Config = Read(Resources.Load<TextAsset>("Configuration").text);
	}

	public Configuration Config { get; private set; }

	public IEnumerator LoadConfigurationCr()
	{
		this.Apply(Resources.Load<TextAsset>("Configuration").text);
		yield break;
	}

	private void Apply(string json)
	{
		Configuration config = Read(json);
		if (config == null)
		{
			return;
		}
		this.Config = config;
		if (this.ConfigurationUpdated != null)
		{
			this.ConfigurationUpdated(config);
		}
	}

	private static Configuration Read(string json)
	{
		Hashtable table = json == null ? null : json.hashtableFromJson();
		return table == null ? null : JsonSerializer.HashtableToObject<Configuration>(table);
	}
}
