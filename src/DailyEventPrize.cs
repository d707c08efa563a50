/// <summary>
/// Prize kinds; their order indexes DailyEventManager's PrizeItems, so keep both aligned.
/// </summary>
public enum DailyEventPrize
{
	Coins,
	Bucks,
	Headstart,
	Shield,
	FinalBlast,
	GearBox,
	SuperGearBox,
	Token,
}
