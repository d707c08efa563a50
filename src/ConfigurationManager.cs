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
		if (table == null)
		{
			yield break;
		}
		this.Config = JsonSerializer.HashtableToObject<Configuration>(table);
		if (this.ConfigurationUpdated != null)
		{
			this.ConfigurationUpdated(this.Config);
		}
		TactilePlayerPrefs.SetSecuredString(PREFS_CONFIGURATION, table.toJson());
	}

	private static Configuration Read(string json)
	{
		return JsonSerializer.HashtableToObject<Configuration>(json.hashtableFromJson());
	}
}
