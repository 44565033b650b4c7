/*
 * Extension helpers for DateTime: inclusive range checks, optionally widened by a grace period,
 * and epoch-milliseconds conversion to UTC.
 */
namespace TelraTia.Extensions
{
    using System;

    public static class DateTimeExtensions
    {
        public static bool IsContainedIn(this DateTime self, DateTime startTime, DateTime endTime)
        {
            // Both ends are inclusive.
            return self >= startTime && self <= endTime;
        }

        public static bool IsContainedIn(this DateTime self, DateTime startTime, DateTime endTime, TimeSpan gracePeriod)
        {
            // Widens both ends; e.g. a one-hour grace on 10:00–12:00 accepts 09:00 through 13:00.
            startTime -= gracePeriod;
            endTime += gracePeriod;
            return self.IsContainedIn(startTime, endTime);
        }

        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Converts a milliseconds-from-epoch value to a UTC DateTime.
        /// </summary>
        public static DateTime MillisecondsFromEpoch(this double milliseconds)
        {
            // Negative values give times before the epoch.
            return EPOCH.AddMilliseconds(milliseconds);
        }
    }
}
