// Game services stand-in (platform leaderboards and achievements): records what it is given and what was shown.
using System.Collections.Generic;

public static class GameServices
{
	public static readonly Dictionary<string, float> AchievementProgress = new Dictionary<string, float>();

	public static readonly List<string> Shown = new List<string>();

	public static void ReportProgress(string achievementId, float percent)
	{
		float known;
		if (!AchievementProgress.TryGetValue(achievementId, out known) || percent > known)
		{
			AchievementProgress[achievementId] = percent;
			UnityEngine.Engine.Record("GameServices", "achievement " + achievementId + " at " + percent + "%");
		}
	}

	public static void ShowAchievements()
	{
		Shown.Add("achievements");
		UnityEngine.Engine.Record("GameServices", "achievements shown");
	}

	public static void ShowLeaderboards()
	{
		Shown.Add("leaderboards");
		UnityEngine.Engine.Record("GameServices", "leaderboards shown");
	}
}
