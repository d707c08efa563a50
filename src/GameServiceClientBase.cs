/// <summary>
/// The platform's game services, with leaderboards and achievements each switched on at creation.
/// </summary>
public class GameServiceClientBase
{
	private bool leaderboards;
	private bool achievements;

	public static GameServiceClientBase Create(bool leaderboards, bool achievements)
	{
		return new GameServiceClientBase { leaderboards = leaderboards, achievements = achievements };
	}

	public void ShowAchievements()
	{
		if (this.achievements)
		{
			GameServices.ShowAchievements();
		}
	}

	public void ShowLeaderboards()
	{
		if (this.leaderboards)
		{
			GameServices.ShowLeaderboards();
		}
	}

	/// <summary>
	/// Missions without a platform achievement have no id and are not reported.
	/// </summary>
	public void SubmitAchievement(string id, float percent)
	{
		if (this.achievements && !string.IsNullOrEmpty(id))
		{
			GameServices.ReportProgress(id, percent);
		}
	}
}
