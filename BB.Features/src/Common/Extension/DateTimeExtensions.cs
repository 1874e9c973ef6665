using System;

namespace BB.Features.Common.Extension
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Clamps at zero so an end time already passed never gives a negative span.
        /// </summary>
        public static TimeSpan TimeLeft(this DateTime timeEnd)
        {
            var timeSpan = timeEnd - Time.Now;
            if (timeSpan.TotalMilliseconds < 0)
            {
                timeSpan = TimeSpan.Zero;
            }
            return timeSpan;
        }

        /// <summary>
        /// Ceiling fraction of seconds
        ///
        /// Used to avoid intermediate states when display left time
        /// from 12.2s -> 12.0s -> 11.8s -> 11.6s -> 11.4s
        ///  to 12.2s -> 13s -> 12s -> 11s -> 10s
        /// </summary>
        public static TimeSpan CeilingSeconds(this TimeSpan timeSpan)
        {
            // Example: 12.2s becomes 13s and exactly 12s stays 12s; negative spans round toward
            // zero, -0.5s becomes 0s.
            return TimeSpan.FromSeconds(Math.Ceiling(timeSpan.TotalSeconds));
        }

        /// <summary>
        /// Treats timeMs as Unix epoch milliseconds; the result is UTC, e.g. 86400000 becomes
        /// 1970-01-02 00:00 UTC.
        /// </summary>
        public static DateTime GetTimeFromMilliseconds(this long timeMs)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(timeMs);
        }
    }
}
