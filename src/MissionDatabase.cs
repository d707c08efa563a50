/*
 * Holds mission definitions; GetMission returns the first with that ID, else null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDatabase : ScriptableObject
{
	public List<MissionDefinition> missions;

	public MissionDefinition GetMission(string id)
	{
		return this.missions.Find(m => m.ID == id);
	}
}
