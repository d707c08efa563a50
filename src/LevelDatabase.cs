/*
 * Stores levels and finds one by ID with a linear scan, returning null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDatabase : ScriptableObject
{
	public List<Level> levels;
	
	public Level GetLevelFromID(string id)
	{
		foreach(Level lvl in levels)
			if(lvl.ID == id)
				return lvl;
		return null;
	}
}
