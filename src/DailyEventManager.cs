using System.Collections.Generic;

/// <summary>
/// The day's event: the configuration's definition dated today, its missions taken from the
/// mission database, and its prize, paid once when every mission is complete. A new day drops the
/// missions and the claim of an earlier day.
/// </summary>
public class DailyEventManager
{
	// The shop item that pays each kind of prize, in the order of DailyEventPrize; coins and tokens
	// are paid without one.
	private static readonly ShopItemType[] PrizeItems = { ShopItemType.BuyCoins, ShopItemType.BuyDiamonds, ShopItemType.Headstart, ShopItemType.Shield, ShopItemType.FinalBlast, ShopItemType.Gearbox, ShopItemType.SuperBox };

	private ConfigurationManager configurationManager;

	private TokenManager tokens;

	public DailyEventManager()
	{
		this.Missions = new MissionManager();
	}

	[JsonSerializable("missions", JsonOption.Embedded)]
	public MissionManager Missions { get; private set; }

	[JsonSerializable("day")]
	private int DayID { get; set; }

	[JsonSerializable("claimed")]
	private bool PrizeClaimed { get; set; }

	/// <summary>
	/// Null when the configuration has no event for the day, or no daily events at all (one kept
	/// from before they were configured).
	/// </summary>
	public DailyEventDefinition Definition
	{
		get
		{
			List<DailyEventDefinition> events = this.configurationManager.Config.DailyEvents;
			return events == null ? null : events.Find(d => d.GetDayID() == this.DayID);
		}
	}

	public string PrizeDescription
	{
		get { return this.Prize.GetPrizeDesription(this.configurationManager.Config.Tokens, this.tokens); }
	}

	private DailyEventDefinition Prize
	{
		get { return this.Definition.GetRealPrize(this.configurationManager.Config.Tokens, this.tokens); }
	}

	public bool IsCompleted
	{
		get { return this.Missions.ActiveMissions.Count > 0 && this.Missions.ActiveMissions.TrueForAll(m => m.IsComplete); }
	}

	/// <summary>
	/// The tab shows a badge while a completed event waits for its prize to be claimed.
	/// </summary>
	public bool NeedBadge
	{
		get { return this.IsCompleted && !this.PrizeClaimed; }
	}

	/// <summary>
	/// The day's missions are activated now and again whenever the server sends a configuration.
	/// </summary>
	public void Initialize(ConfigurationManager configurationManager, TokenManager tokens)
	{
		this.configurationManager = configurationManager;
		this.tokens = tokens;
		configurationManager.ConfigurationUpdated += config => this.ActivateMissions();
		this.ActivateMissions();
	}

	private void ActivateMissions()
	{
		if (this.DayID != DateHelper.GetDayID())
		{
			this.DayID = DateHelper.GetDayID();
			this.Missions.ActiveMissions.Clear();
			this.PrizeClaimed = false;
		}
		DailyEventDefinition definition = this.Definition;
		if (definition != null && this.Missions.ActiveMissions.Count == 0)
		{
			this.Missions.ActivateMissions(definition.MissionIDs);
		}
	}

	/// <summary>
	/// Pays the prize once, when every mission is complete: a token counts toward its character or
	/// board, the rest is paid as the shop pays its items.
	/// </summary>
	public void ClaimPrize(Game game)
	{
		if (!this.NeedBadge)
		{
			return;
		}
		this.PrizeClaimed = true;
		DailyEventDefinition prize = this.Prize;
		if (prize.Prize == DailyEventPrize.Token)
		{
			this.tokens.IncrementToken(prize.PrizeData, prize.PrizeAmount);
			this.tokens.CheckForPrizes(game);
		}
		else if (prize.Prize == DailyEventPrize.Coins)
		{
			game.Director.UserSettings.Currency.Coins += prize.PrizeAmount;
		}
		else
		{
			new ShopItem { Type = PrizeItems[(int)prize.Prize], Amount = prize.PrizeAmount }.PurchaseSucceded(game);
		}
		game.SaveUserSettings();
	}
}
