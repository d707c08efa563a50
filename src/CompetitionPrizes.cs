/*
 * Holds JSON-loaded competition prize tiers and picks the tier that matches an opponent count.
 */
using System.Collections.Generic;

public class CompetitionPrizes {
	
	public CompetitionPrizes() {}
	
	[JsonSerializable("prizeTiers", JsonOption.Container, typeof(CompetitionPrizeTier))]
	public List<CompetitionPrizeTier> PrizeTiers { get; set; }
	
	public CompetitionPrizeTier GetPrizeTier(int opponents) {
		if (this.PrizeTiers == null) return null;
		if (this.PrizeTiers.Count == 0) return null;
		if (this.PrizeTiers.Count == 1) return this.PrizeTiers[0];
		
		// find out which prize tier this is in
		for (int i = 0; i < this.PrizeTiers.Count; i++) {
			// The first tier whose MaxOpponents reaches the count wins. For example, limits 5, 10
			// and 20 give the 10 tier for 7 opponents, and 25 opponents fall through to the last
			// tier.
			if (opponents <= this.PrizeTiers[i].MaxOpponents) {
				return this.PrizeTiers[i];
			}
		}
		return this.PrizeTiers[PrizeTiers.Count - 1];
	}
	
}
