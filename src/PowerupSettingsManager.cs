using System;
using System.Collections.Generic;

/// <summary>
/// Upgrade levels of the power-ups, from 0 (locked) to MaxLevel in bars of GateSize levels. A full
/// bar below the top is a gate: its upgrade is paid in bucks. A power-up just unlocked is a
/// guaranteed pickup until it is picked up once.
/// </summary>
public class PowerupSettingsManager
{
	public const int MaxLevel = 12;
	public const int GateSize = 6;

	private static readonly PowerupType[] upgradable = { PowerupType.Magnet, PowerupType.Score2x, PowerupType.Shield, PowerupType.Rocket, PowerupType.Cloud };

	/// <summary>
	/// A new player starts with the magnet and the score doubler.
	/// </summary>
	public PowerupSettingsManager()
	{
		this.Levels = new Dictionary<string, int>();
		this.Levels[PowerupType.Magnet.ToString()] = 1;
		this.Levels[PowerupType.Score2x.ToString()] = 1;
		this.GuaranteedPickups = new List<PowerupType>();
	}

	[JsonSerializable("levels", JsonOption.Container, typeof(int))]
	private Dictionary<string, int> Levels { get; set; }

	[JsonSerializable("guaranteed", JsonOption.Container, typeof(PowerupType))]
	private List<PowerupType> GuaranteedPickups { get; set; }

	public int GetPowerupLevel(PowerupType type)
	{
		int level;
		this.Levels.TryGetValue(type.ToString(), out level);
		return level;
	}

	public bool CanUpgradePowerup(PowerupType type)
	{
		return this.GetPowerupLevel(type) < MaxLevel;
	}

	/// <summary>
	/// The gates passed: 0 up to level GateSize, 1 above it.
	/// </summary>
	public int GetUpgradeGate(PowerupType type)
	{
		return Math.Max(0, this.GetPowerupLevel(type) - 1) / GateSize;
	}

	public bool IsAnyPowerupsLocked()
	{
		return Array.Exists(upgradable, t => this.GetPowerupLevel(t) == 0);
	}

	public bool IsAnyPowerupsMaxedOut()
	{
		return Array.Exists(upgradable, t => this.GetPowerupLevel(t) >= MaxLevel);
	}

	public bool IsPowerupUpgradeLockedByGate(PowerupType type)
	{
		int level = this.GetPowerupLevel(type);
		return level > 0 && level < MaxLevel && level % GateSize == 0;
	}

	public void RemoveGuaranteedPickup(PowerupType type)
	{
		this.GuaranteedPickups.Remove(type);
	}

	public bool TryFindUpgradablePowerup(out PowerupType type, out int level)
	{
		type = Array.Find(upgradable, t => this.CanUpgradePowerup(t));
		level = this.GetPowerupLevel(type);
		return this.CanUpgradePowerup(type);
	}

	public bool TryGetGuaranteedPickup(out PowerupType type)
	{
		type = this.GuaranteedPickups.Count > 0 ? this.GuaranteedPickups[0] : default(PowerupType);
		return this.GuaranteedPickups.Count > 0;
	}

	public void UpgradePowerup(PowerupType type)
	{
		this.Levels[type.ToString()] = this.GetPowerupLevel(type) + 1;
		if (this.GetPowerupLevel(type) == 1)
		{
			this.GuaranteedPickups.Add(type);
		}
	}
}
