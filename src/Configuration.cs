/*
 * Settings mapped to JSON one property at a time. Every list uses JsonOption.Container with its
 * element type, single nested objects use JsonOption.Embedded, and plain numbers, flags and
 * strings map as they are. Besides holding values, it offers two lookups, one by shop item type
 * and one by exact in-app identifier. It also offers a weighted random draw that works on any shop
 * item list passed in.
 */
using System.Collections.Generic;

/// <summary>
/// The game's settings that the server may change: the shop, the boxes, prizes, tokens, the daily
/// events and the ad, review and login-nag rules.
/// </summary>
public class Configuration
{
	/// <summary>
	/// The key in each attribute matches the property name, and the typeof argument matches the
	/// list's element type; keep both in step when adding a list.
	/// </summary>
	[JsonSerializable("ShopCoins", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> ShopCoins { get; set; }
	[JsonSerializable("ShopBucks", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> ShopBucks { get; set; }
	/// <summary>
	/// FindShopItem searches only this list; it never looks in ShopCoins or ShopBucks.
	/// </summary>
	[JsonSerializable("ShopItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> ShopItems { get; set; }
	/// <summary>
	/// The box, rank-up and mission lists all hold ShopItem entries, so any of them can be handed
	/// to GetRandomShopItemFromList.
	/// </summary>
	[JsonSerializable("GearBoxItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> GearBoxItems { get; set; }
	[JsonSerializable("SuperBoxItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> SuperBoxItems { get; set; }
	[JsonSerializable("SuperBoxNoBoardsLeftItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> SuperBoxNoBoardsLeftItems { get; set; }
	[JsonSerializable("RankUpItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> RankUpItems { get; set; }
	[JsonSerializable("MissionItems", JsonOption.Container, typeof(ShopItem))]
	public List<ShopItem> MissionItems { get; set; }
	/// <summary>
	/// Searched by FindInAppProductInfoFromPartialId; BuyBoardItem takes a board's displayed price
	/// from the match found here.
	/// </summary>
	[JsonSerializable("InAppProducts", JsonOption.Container, typeof(InAppProductTactileInfo))]
	public List<InAppProductTactileInfo> InAppProducts { get; set; }

	/// <summary>
	/// Single nested objects are marked Embedded rather than Container, since PriceList is not a
	/// list.
	/// </summary>
	[JsonSerializable("BoardPrices", JsonOption.Embedded)]
	public PriceList BoardPrices { get; set; }
	[JsonSerializable("CharacterPrices", JsonOption.Embedded)]
	public PriceList CharacterPrices { get; set; }
	[JsonSerializable("OutfitPrices", JsonOption.Embedded)]
	public PriceList OutfitPrices { get; set; }
	[JsonSerializable("CharacterRankGatePrices", JsonOption.Container, typeof(CharacterRankGatePrice))]
	public List<CharacterRankGatePrice> CharacterRankGatePrices { get; set; }
	[JsonSerializable("CharacterRankDefaultBucksPrice")]
	public int CharacterRankDefaultBucksPrice { get; set; }

	[JsonSerializable("TournamentPrizes", JsonOption.Embedded)]
	public CompetitionPrizes TournamentPrizes { get; set; }
	[JsonSerializable("LeaguePrizes", JsonOption.Container, typeof(CompetitionPrizes))]
	public List<CompetitionPrizes> LeaguePrizes { get; set; }
	/// <summary>
	/// A list of plain integers, so the element type given is int.
	/// </summary>
	[JsonSerializable("LeagueQualificationScores", JsonOption.Container, typeof(int))]
	public List<int> LeagueQualificationScores { get; set; }
	[JsonSerializable("TournamentParticipationRewards", JsonOption.Container, typeof(ParticipationRewardDefinition))]
	public List<ParticipationRewardDefinition> TournamentParticipationRewards { get; set; }
	[JsonSerializable("LeagueParticipationRewards", JsonOption.Container, typeof(ParticipationRewardDefinition))]
	public List<ParticipationRewardDefinition> LeagueParticipationRewards { get; set; }
	[JsonSerializable("Tokens", JsonOption.Container, typeof(TokenDefinition))]
	public List<TokenDefinition> Tokens { get; set; }
	[JsonSerializable("DailyEvents", JsonOption.Container, typeof(DailyEventDefinition))]
	public List<DailyEventDefinition> DailyEvents { get; set; }

	[JsonSerializable("MinSecondsBeforeFirstAd")]
	public int MinSecondsBeforeFirstAd { get; set; }
	[JsonSerializable("MinSecondsBetweenInterstitials")]
	public int MinSecondsBetweenInterstitials { get; set; }
	[JsonSerializable("RankRequiredForInterstitials")]
	public int RankRequiredForInterstitials { get; set; }
	[JsonSerializable("RankRequiredForStartSessionInterstitials")]
	public int RankRequiredForStartSessionInterstitials { get; set; }
	[JsonSerializable("RankRequiredForKiip")]
	public int RankRequiredForKiip { get; set; }
	[JsonSerializable("RankRequiredForNativeX")]
	public int RankRequiredForNativeX { get; set; }
	[JsonSerializable("NativexBeatScoreFailFrequency")]
	public int NativexBeatScoreFailFrequency { get; set; }
	[JsonSerializable("NativexBuyCurrencyViewFrequency")]
	public int NativexBuyCurrencyViewFrequency { get; set; }
	[JsonSerializable("AskForReviewEveryNthRun")]
	public int AskForReviewEveryNthRun { get; set; }
	[JsonSerializable("AskForReviewMinInterval")]
	public int AskForReviewMinInterval { get; set; }
	[JsonSerializable("AskForReviewFeedbackUrl")]
	public string AskForReviewFeedbackUrl { get; set; }
	[JsonSerializable("LoginNagEveryNthRun")]
	public int LoginNagEveryNthRun { get; set; }
	[JsonSerializable("LoginNagMinInterval")]
	public int LoginNagMinInterval { get; set; }
	[JsonSerializable("LoginNagMaxTimes")]
	public int LoginNagMaxTimes { get; set; }
	[JsonSerializable("StarterPackNagEveryNth")]
	public int StarterPackNagEveryNth { get; set; }

	[JsonSerializable("FacebookLikeNormalUrl")]
	public string FacebookLikeNormalUrl { get; set; }
	[JsonSerializable("FacebookLikeAppUrl")]
	public string FacebookLikeAppUrl { get; set; }
	[JsonSerializable("TwitterFollowNormalUrl")]
	public string TwitterFollowNormalUrl { get; set; }
	[JsonSerializable("TwitterFollowAppUrl")]
	public string TwitterFollowAppUrl { get; set; }

	/// <summary>
	/// The day ID (DateHelper) from which Theo expires; 0 means never.
	/// </summary>
	[JsonSerializable("TheoExpireDay")]
	public int TheoExpireDay { get; set; }
	[JsonSerializable("EnableSpecialEvent")]
	public bool EnableSpecialEvent { get; set; }
	[JsonSerializable("EventInfo", JsonOption.Embedded)]
	public EventInfo EventInfo { get; set; }

	public ShopItem FindShopItem(ShopItemType type)
	{
		// List.Find gives the first item of that type, or null when none matches or the list is
		// empty.
		return this.ShopItems.Find(item => item.Type == type);
	}

	public InAppProductTactileInfo FindInAppProductInfoFromPartialId(string partialId)
	{
		// An exact, whole-string comparison on Identifier, unlike BoardDatabase's substring
		// search; it gives null when no info matches.
		return this.InAppProducts.Find(info => info.Identifier == partialId);
	}

	/// <summary>
	/// Picks by probability weight: random (0 to 1) times the total weight falls in one item's
	/// share. Weights 1, 3 and random 0.5 give the second item. An empty list gives null.
	/// </summary>
	public ShopItem GetRandomShopItemFromList(float random, List<ShopItem> items)
	{
		float total = 0;
		foreach (ShopItem item in items)
		{
			total += item.ProperbilityWeight;
		}

		// With weights 2 and 2 and random 0.5, target is 2. After the first item it drops to 0,
		// which is not below 0, so the second item wins: a value that lands on a boundary goes to
		// the later item.
		float target = random * total;
		foreach (ShopItem item in items)
		{
			target -= item.ProperbilityWeight;
			// The test is strictly below zero, so the loop never picks an item of weight 0: that
			// item leaves target unchanged, and target was not negative before it.
			if (target < 0)
			{
				return item;
			}
		}

		// Reached when random is 1 or the total weight is 0, because target then ends at exactly
		// 0; the last item is returned whatever its weight.
		return items.Count > 0 ? items[items.Count - 1] : null;
	}
}
