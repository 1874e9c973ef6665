/*
 * Fixed time-unit conversion factors, mostly in seconds, plus two threshold durations.
 */
namespace BB.Utils {
    public sealed class TimeConstants {
        public const long SecondsPerMinute = 60L;

        public const int HoursPerDay = 24;
        
        public const int DaysPerWeek = 7;
        
        public const long SecondsPerHour = 60 * 60;

        public const long SecondsPerDay = HoursPerDay * SecondsPerHour;

        public const long SecondsPerWeek = DaysPerWeek * SecondsPerDay;

        /// <summary>
        /// 90 minutes, or 90 × 60 = 5400 seconds.
        /// </summary>
        public const long MinutesEdge = 90 * SecondsPerMinute;

        /// <summary>
        /// Two days in seconds: 2 × 24 × 3600 = 172800.
        /// </summary>
        public const long HoursEdge = 2 * HoursPerDay * SecondsPerHour;
    }
}
