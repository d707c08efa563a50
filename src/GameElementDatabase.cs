using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameElementDatabase : ScriptableObject
{
	public static GameElementDatabase GetDatabase() { throw new NotImplementedException(); }
	public void CreateObjects(Transform root, int count) { throw new NotImplementedException(); }
	public void FindPoolsForSerializedModules(ModuleDatabase modules) { throw new NotImplementedException(); }
	public void HideAll() { throw new NotImplementedException(); }
	public void LoadAtlasTexture(bool nightTime) { throw new NotImplementedException(); }
}
