using System;

/// <summary>
/// A mission is complete once its objective's events add up to Amount; a SingleRun mission starts
/// over with every run. Title is a text key formatted with Amount.
/// </summary>
[Serializable]
public class MissionDefinition
{
	public string ID;
	public string Title;
	public GameEventType Objective;
	public int Amount;
	public bool SingleRun;
	public int Medals;
	public string PlatformAchievementId;
	public bool IsLevelUpMission;

	public string FormattedTitle
	{
		get
		{
			return string.Format(Language.Get(this.Title), Language.FormatNumber(this.Amount));
		}
	}
}
