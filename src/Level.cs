/*
 * Holds a level's module pools as an asset, and tells whether a module ID appears in any pool of
 * this level, not counting additionalLevel's.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : ScriptableObject
{
	public string ID;
	public List<ModulePool> pools;
	public Level additionalLevel;
	public int additionalModuleEveryMin;
	public int additionalModuleEveryMax;

	public bool IsModuleInLevel(string moduleID)
	{
		for (int i = 0; i < this.pools.Count; i++)
		{
			for (int j = 0; j < this.pools[i].modules.Count; j++)
			{
				if (this.pools[i].modules[j].module == moduleID)
					return true;
			}
		}
		return false;
	}
}
