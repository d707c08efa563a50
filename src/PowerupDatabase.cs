/*
 * Power-ups are looked up by guid through a dictionary that CreatePools builds from the list.
 * CreatePools must run before GetPowerupFromID or CreatePowerUp, since both read that dictionary.
 * The type, random and index lookups read the list directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One power-up of each kind with its id, read from Resources/PowerupDatabase; a run uses copies.
/// </summary>
public class PowerupDatabase : ScriptableObject
{
	public List<Powerup> powerups = new List<Powerup>();

	private Dictionary<string, Powerup> byGuid;

	public static PowerupDatabase GetDatabase()
	{
		return Resources.Load<PowerupDatabase>("PowerupDatabase");
	}

	public void CreatePools()
	{
		this.byGuid = new Dictionary<string, Powerup>();
		for (int i = 0; i < this.powerups.Count; i++)
		{
			// If two entries share a guid, the later one replaces the earlier.
			this.byGuid[this.powerups[i].guid] = this.powerups[i];
		}
	}

	public Powerup CreatePowerUp(string guid)
	{
		// MemberwiseClone is shallow, so the copy shares the durations array with the database
		// entry.
		return this.GetPowerupFromID(guid).Clone();
	}

	public Powerup GetPowerupFromID(string guid)
	{
		Powerup powerup;
		// For an unknown guid, TryGetValue leaves powerup null, and null is returned.
		this.byGuid.TryGetValue(guid, out powerup);
		return powerup;
	}

	public string GetPowerupGUIDFromType(PowerupType type)
	{
		// Takes the guid of the first entry in list order that has the given type.
		return this.powerups.Find(p => p.powerupType == type).guid;
	}

	public string GetRandomPowerup()
	{
		// The integer Random.Range excludes its upper bound, so each index from 0 to Count - 1 can
		// be chosen.
		return this.powerups[Random.Range(0, this.powerups.Count)].guid;
	}

	public string IndexToGUID(int index)
	{
		return this.powerups[index].guid;
	}
}
