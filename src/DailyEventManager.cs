/// <summary>
/// The missions of the day's event. A new day drops the missions of an earlier day.
/// </summary>
public class DailyEventManager
{
	public DailyEventManager()
	{
		this.Missions = new MissionManager();
	}

	[JsonSerializable("missions", JsonOption.Embedded)]
	public MissionManager Missions { get; private set; }

	[JsonSerializable("day")]
	private int DayID { get; set; }

	public bool IsCompleted
	{
		get { return this.Missions.ActiveMissions.Count > 0 && this.Missions.ActiveMissions.TrueForAll(m => m.IsComplete); }
	}

	/// <summary>
	/// The tab shows a badge while a completed event waits for its prize to be claimed.
	/// </summary>
	public bool NeedBadge
	{
		get { return this.IsCompleted; }
	}

	public void Initialize(ConfigurationManager configurationManager, TokenManager tokens)
	{
		if (this.DayID != DateHelper.GetDayID())
		{
			this.DayID = DateHelper.GetDayID();
			this.Missions.ActiveMissions.Clear();
		}
	}
}
