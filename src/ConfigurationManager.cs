using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfigurationManager
{
	public event Action<Configuration> ConfigurationUpdated;

	public ConfigurationManager(CloudClient cloudClient) { throw new NotImplementedException(); }

	public Configuration Config { get; private set; }

	public IEnumerator LoadConfigurationCr() { throw new NotImplementedException(); }
}
