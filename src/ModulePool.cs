using System;
using System.Collections.Generic;

[Serializable]
public class ModulePool
{
	public List<ModulePoolItem> modules;

	// How many modules one pass over the pool picks.
	public int Count;

	public int LastIndex { get; set; }
}
