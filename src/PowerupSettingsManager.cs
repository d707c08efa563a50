using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupSettingsManager
{
	public int GetPowerupLevel(PowerupType type) { throw new NotImplementedException(); }
	public bool CanUpgradePowerup(PowerupType type) { throw new NotImplementedException(); }
	public int GetUpgradeGate(PowerupType type) { throw new NotImplementedException(); }
	public bool IsAnyPowerupsLocked() { throw new NotImplementedException(); }
	public bool IsAnyPowerupsMaxedOut() { throw new NotImplementedException(); }
	public bool IsPowerupUpgradeLockedByGate(PowerupType type) { throw new NotImplementedException(); }
	public void RemoveGuaranteedPickup(PowerupType type) { throw new NotImplementedException(); }
	public bool TryFindUpgradablePowerup(out PowerupType type, out int level) { throw new NotImplementedException(); }
	public bool TryGetGuaranteedPickup(out PowerupType type) { throw new NotImplementedException(); }
	public void UpgradePowerup(PowerupType type) { throw new NotImplementedException(); }
}
