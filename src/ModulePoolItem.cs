/*
 * One entry of a module pool, naming its module by string.
 */
using System;

[Serializable]
public class ModulePoolItem
{
	public string module;
}
