using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ModulePool
{
	public List<ModulePoolItem> modules;

	public int LastIndex { get; set; }
	public int Count { get { throw new NotImplementedException(); } }
}
