using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the configuration: the last good one the cloud server sent, kept in player prefs, or else
/// the one shipped in Resources/Configuration.json. One that does not read keeps the last good
/// configuration.
/// </summary>
public class ConfigurationManager
{
	private const string PREFS_CONFIGURATION = "ConfigurationManagerConfiguration";

	private CloudClient cloudClient;

	public event Action<Configuration> ConfigurationUpdated;

	public ConfigurationManager(CloudClient cloudClient)
	{
		this.cloudClient = cloudClient;
		this.Config = Read(TactilePlayerPrefs.GetSecuredString(PREFS_CONFIGURATION, string.Empty)) ?? Read(Resources.Load<TextAsset>("Configuration").text);
	}

	public Configuration Config { get; private set; }

	/// <summary>
	/// Asks the cloud server for the configuration; a failed request keeps the one held.
	/// </summary>
	public IEnumerator LoadConfigurationCr()
	{
		Response response = new Response();
		yield return this.cloudClient.CloudInterface.GetConfiguration(response);
		Hashtable table = response.data != null ? response.data["configuration"] as Hashtable : null;
		string json = table != null ? table.toJson() : null;
		if (this.Apply(json))
		{
			TactilePlayerPrefs.SetSecuredString(PREFS_CONFIGURATION, json);
		}
	}

	private bool Apply(string json)
	{
		Configuration config = Read(json);
		if (config == null)
		{
			return false;
		}
		this.Config = config;
		if (this.ConfigurationUpdated != null)
		{
			this.ConfigurationUpdated(config);
		}
		return true;
	}

	private static Configuration Read(string json)
	{
		Hashtable table = json == null ? null : json.hashtableFromJson();
		return table == null ? null : JsonSerializer.HashtableToObject<Configuration>(table);
	}
}
