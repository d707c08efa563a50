using System.Collections.Generic;
using UnityEngine;

public class ModuleDatabase : ScriptableObject
{
	public List<Module> modules;

	/// <summary>
	/// Reads the named database from Resources and finds its elements' pools in the given element
	/// database; null when no database has that name.
	/// </summary>
	public static ModuleDatabase LoadModuleDatabase(string name, GameElementDatabase elements)
	{
		ModuleDatabase database = Resources.Load<ModuleDatabase>(name);
		if (database != null)
			elements.FindPoolsForSerializedModules(database);
		return database;
	}

	public Module GetModuleFromID(string id)
	{
		for (int i = 0; i < this.modules.Count; i++)
		{
			if (this.modules[i].ID == id)
				return this.modules[i];
		}
		return null;
	}
}
