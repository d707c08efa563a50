using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModuleDatabase : ScriptableObject
{
	public static ModuleDatabase LoadModuleDatabase(string name, GameElementDatabase elements) { throw new NotImplementedException(); }
	public Module GetModuleFromID(string id) { throw new NotImplementedException(); }
}
