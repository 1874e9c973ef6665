using BB.MonosyneExt;
using System;

namespace BB
{
    public static class Time
    {
        /// <summary>
        /// Marks an unset time; it is built from 0 through ToDateTime.
        /// </summary>
        public static readonly DateTime UndefinedTime = 0L.ToDateTime();
        
        /// <summary>
        /// Time when app started
        /// </summary>
        public static DateTime AppStartTime;

        /// <summary>
        /// How much time passed since app started
        /// </summary>
        public static TimeSpan SinceAppStart => DateTime.Now - AppStartTime;

        /// <summary>
        /// All times here are UTC, while SinceAppStart uses local DateTime.Now, so AppStartTime
        /// must be stored in local time for that difference to be right.
        /// </summary>
        public static DateTime Now => DateTime.UtcNow;

        public static long UnixTimestamp => Now.ToUnixTime();
    }
}
