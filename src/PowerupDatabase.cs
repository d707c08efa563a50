using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupDatabase : ScriptableObject
{
	public static PowerupDatabase GetDatabase() { throw new NotImplementedException(); }
	public void CreatePools() { throw new NotImplementedException(); }
	public Powerup CreatePowerUp(string guid) { throw new NotImplementedException(); }
	public Powerup GetPowerupFromID(string guid) { throw new NotImplementedException(); }
	public string GetPowerupGUIDFromType(PowerupType type) { throw new NotImplementedException(); }
	public string GetRandomPowerup() { throw new NotImplementedException(); }
	public string IndexToGUID(int index) { throw new NotImplementedException(); }
}
