/*
 * Converts a DateTime into seconds since the Unix epoch, or into whole-day counts measured from a
 * fixed midnight reference in UTC or local time.
 */
using System;

public static class DateTimeExtensions
{
    private static DateTime utcReferenceTime = new DateTime(2014, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static DateTime localReferenceTime = new DateTime(2014, 1, 1, 0, 0, 0, DateTimeKind.Local);
    
    public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    
    public static double ToUtcEpoch(this DateTime value)
    {
        return (value - Epoch).TotalSeconds;
    }
    
    public static int GetUtcDayId(this DateTime value)
    {
        // Days truncates toward zero, so a time 30 hours after the reference gives 1.
        return (value - utcReferenceTime).Days;
    }

    public static int GetLocalDayId(this DateTime value)
    {
        return (value - localReferenceTime).Days;
    }
}
