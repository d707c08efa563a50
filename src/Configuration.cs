using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Configuration
{
	public int AskForReviewEveryNthRun { get; set; }
	public int AskForReviewMinInterval { get; set; }
	public string AskForReviewFeedbackUrl { get; set; }
	public int CharacterRankDefaultBucksPrice { get; set; }
	public List<CharacterRankGatePrice> CharacterRankGatePrices { get; set; }
	public bool EnableSpecialEvent { get; set; }
	public EventInfo EventInfo { get; set; }
	public string FacebookLikeAppUrl { get; set; }
	public string FacebookLikeNormalUrl { get; set; }
	public string TwitterFollowAppUrl { get; set; }
	public string TwitterFollowNormalUrl { get; set; }
	public List<ShopItem> GearBoxItems { get; set; }
	public List<ShopItem> RankUpItems { get; set; }
	public List<ShopItem> SuperBoxItems { get; set; }
	public List<ShopItem> SuperBoxNoBoardsLeftItems { get; set; }
	public List<ShopItem> MissionItems { get; set; }
	public List<ShopItem> ShopCoins { get; set; }
	public List<ShopItem> ShopBucks { get; set; }
	public List<ShopItem> ShopItems { get; set; }
	public List<InAppProductTactileInfo> InAppProducts { get; set; }
	public List<ParticipationRewardDefinition> LeagueParticipationRewards { get; set; }
	public List<ParticipationRewardDefinition> TournamentParticipationRewards { get; set; }
	public List<CompetitionPrizes> LeaguePrizes { get; set; }
	public CompetitionPrizes TournamentPrizes { get; set; }
	public List<int> LeagueQualificationScores { get; set; }
	public int LoginNagEveryNthRun { get; set; }
	public int LoginNagMinInterval { get; set; }
	public int LoginNagMaxTimes { get; set; }
	public int MinSecondsBeforeFirstAd { get; set; }
	public int MinSecondsBetweenInterstitials { get; set; }
	public int NativexBeatScoreFailFrequency { get; set; }
	public int NativexBuyCurrencyViewFrequency { get; set; }
	public int RankRequiredForInterstitials { get; set; }
	public int RankRequiredForKiip { get; set; }
	public int RankRequiredForNativeX { get; set; }
	public int RankRequiredForStartSessionInterstitials { get; set; }
	public int StarterPackNagEveryNth { get; set; }
	public int TheoExpireDay { get; set; }
	public List<TokenDefinition> Tokens { get; set; }
	public PriceList BoardPrices { get; set; }
	public PriceList CharacterPrices { get; set; }
	public PriceList OutfitPrices { get; set; }

	public InAppProductTactileInfo FindInAppProductInfoFromPartialId(string partialId) { throw new NotImplementedException(); }
	public ShopItem FindShopItem(ShopItemType type) { throw new NotImplementedException(); }
	public ShopItem GetRandomShopItemFromList(float random, List<ShopItem> items) { throw new NotImplementedException(); }
}
