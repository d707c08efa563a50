using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level : ScriptableObject
{
	public string ID;
	public List<ModulePool> pools;
	public Level additionalLevel;
	public int additionalModuleEveryMin;
	public int additionalModuleEveryMax;

	public bool IsModuleInLevel(string moduleID) { throw new NotImplementedException(); }
}
