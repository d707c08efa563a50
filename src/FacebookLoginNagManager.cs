using System;

/// <summary>
/// Decides when the login nag shows: every nth run, at least minInterval seconds after the last
/// time, at most maxTimes in all. The counts are kept in player prefs.
/// </summary>
public class FacebookLoginNagManager
{
	private const string PREFS_RUNS = "FacebookLoginNagRuns";
	private const string PREFS_TIMES = "FacebookLoginNagTimes";
	private const string PREFS_LAST = "FacebookLoginNagLast";

	public bool MarkRun(int everyNthRun, int minInterval, int maxTimes)
	{
		int runs = TactilePlayerPrefs.GetInt(PREFS_RUNS, 0) + 1;
		int times = TactilePlayerPrefs.GetInt(PREFS_TIMES, 0);
		int now = (int)DateTime.UtcNow.ToUtcEpoch();
		
		bool show = runs >= everyNthRun && times < maxTimes && now - TactilePlayerPrefs.GetInt(PREFS_LAST, 0) >= minInterval;
		if (show)
		{
			runs = 0;
			TactilePlayerPrefs.SetInt(PREFS_TIMES, times + 1);
			TactilePlayerPrefs.SetInt(PREFS_LAST, now);
		}
		TactilePlayerPrefs.SetInt(PREFS_RUNS, runs);
		return show;
	}
}
