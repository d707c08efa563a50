using UnityEngine;

public class DailyLoginManager
{
    private const string PREFS_DAILY_LOGIN_MANAGER_MARKED_TIME = "DailyLoginManagerDayID";

    private int lastDailyLoginDayID;

    public DailyLoginManager()
    {
        this.lastDailyLoginDayID = PersistedDailyLoginDayID;

        // A negative ID means nothing was stored yet. Starting the timer at today means a
        // MarkLogin on the same day returns false.
        if (this.lastDailyLoginDayID < 0)
        {
            this.ResetTimer();
        }
    }

    public void ResetTimer()
    {
        this.lastDailyLoginDayID = DateHelper.GetDayID();
        PersistedDailyLoginDayID = this.lastDailyLoginDayID;
    }

    public bool MarkLogin()
    {
        var currentDayId = DateHelper.GetDayID();
        // Only a later day counts. A second login on the same day, or a clock set back, returns
        // false and schedules nothing.
        if (currentDayId > lastDailyLoginDayID)
        {
            this.ResetTimer();

            // We need to send a notification at 33 hours (yes 33, and not 32) after you last logged in, so we get a 48 hour offset from last time you logged in to next time you log in.
            var localTime = DateHelper.GetLocalTimeFromDayID(currentDayId);
            localTime = localTime.AddHours(33);

            // The notification time is given in UTC epoch seconds, so the local time is converted
            // first.
            var universalTime = localTime.ToUniversalTime();
            LocalNotificationManager.Schedule("dailyLoginBonusReady", new LocalNotificationManager.Notification()
            {
                WhenEpochSeconds = universalTime.ToUtcEpoch(),
                AlertBody = Language.Get("DAILY_LOGIN_CLAIM"),
                AlertAction = Language.Get("CLAIM_NOW"),
                BadgeCount = 1,
            });

            return true;
        }

        return false;
    }

    private static int PersistedDailyLoginDayID
    {
        get
        {
            // -1 means no day ID has been stored yet.
            return TactilePlayerPrefs.GetInt(PREFS_DAILY_LOGIN_MANAGER_MARKED_TIME, -1);
        }
        set
        {
            TactilePlayerPrefs.SetInt(PREFS_DAILY_LOGIN_MANAGER_MARKED_TIME, value);
        }
    }
}
