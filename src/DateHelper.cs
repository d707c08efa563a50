using System;

/// <summary>
/// Day and hour numbers counted from 1 January 1970; days follow the local calendar.
/// </summary>
public static class DateHelper
{
	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static int GetDayID()
	{
		return GetDayIDFromDate(DateTime.Now);
	}

	public static int GetDayIDFromDate(DateTime date)
	{
		return (int)(date.Date - epoch.Date).TotalDays;
	}

	public static int GetHourID()
	{
		return (int)(DateTime.UtcNow - epoch).TotalHours;
	}

	public static DateTime GetLocalTimeFromDayID(int dayID)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local).AddDays(dayID);
	}
}
