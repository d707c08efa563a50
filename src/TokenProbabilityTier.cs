/// <summary>
/// Token spawn settings for one tier: an amount limit, spawn and gearbox chances and a distance
/// range, each tagged with its JSON key.
/// </summary>
public class TokenProbabilityTier
{
	[JsonSerializable("amountLimit")]
	public int AmountLimit { get; set; }

	[JsonSerializable("chanceTokenWillSpawnNextRun")]
	public float ChanceTokenWillSpawnNextRun { get; set; }

	[JsonSerializable("gearboxChance")]
	public float GearboxChance { get; set; }

	[JsonSerializable("minDistance")]
	public int MinDistance { get; set; }

	[JsonSerializable("maxDistance")]
	public int MaxDistance { get; set; }
}
