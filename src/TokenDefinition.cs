/*
 * JSON-mapped token settings with probability tiers keyed by how many tokens the player holds.
 * Both chance getters pick a tier through GetProbabilityTier and read one field from it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TokenDefinition {

	public TokenDefinition() {}
	
	[JsonSerializable("id")]
	public string ID { get; set; }
	
	[JsonSerializable("amount")]
	public int Amount { get; set; }

	[JsonSerializable("maxTokensPerDay")]
	public int MaxTokensPerDay { get; set; }
	
	[JsonSerializable("guaranteedTokenAfterHours")]
	public int GuaranteedTokenAfterHours { get; set; }
	
	[JsonSerializable("icon")]
	public string Icon { get; set; }

	[JsonSerializable("probabilitytiers", JsonOption.Container, typeof(TokenProbabilityTier))]
	public List<TokenProbabilityTier> ProbabilityTiers { get; set; }
	
	// find this token's specific tier, based on the # of tokens the player already has
	public TokenProbabilityTier GetProbabilityTier(int tokenCount) {
		if (this.ProbabilityTiers == null) return null;
		if (this.ProbabilityTiers.Count == 0) return null;
		
		// find out which probability tier it is in
		for (int i = this.ProbabilityTiers.Count - 1; i >= 0; i--) {
			if (tokenCount >= this.ProbabilityTiers[i].AmountLimit) {
				return this.ProbabilityTiers[i];
			}
		}
		// When the count is below every limit, the first tier is used.
		return this.ProbabilityTiers[0];
	}
	
	public float GetChanceOfSpawningTokenNextRun(int tokenCount) {
		TokenProbabilityTier tier = this.GetProbabilityTier(tokenCount);
		// No tiers means a chance of zero.
		if (tier == null) {
			return 0;
		}
		return tier.ChanceTokenWillSpawnNextRun;
	}
	
	public float GetChanceOfTokenInGearbox(int tokenCount) {
		TokenProbabilityTier tier = this.GetProbabilityTier(tokenCount);
		if (tier == null) {
			return 0;
		}
		return tier.GearboxChance;
	}
	
}
