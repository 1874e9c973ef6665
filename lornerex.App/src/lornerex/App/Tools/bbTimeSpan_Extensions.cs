using System;
using System.Globalization;

namespace lornerex.App
{
    /// <summary>Rounding and display of durations.</summary>
    public static class bbTimeSpan_Extensions
    {
        public static TimeSpan RoundToMinutes(this TimeSpan t) => TimeSpan.FromMinutes(Math.Round(t.TotalMinutes, MidpointRounding.AwayFromZero));

        public static TimeSpan RoundToSeconds(this TimeSpan t) => TimeSpan.FromSeconds(Math.Round(t.TotalSeconds, MidpointRounding.AwayFromZero));

        /// <summary>"1d 02:03:04" (days only when there are any), with a leading '-' for negative durations.</summary>
        public static string ToDHMSString(this TimeSpan t)
        {
            string sign = t < TimeSpan.Zero ? "-" : "";
            t = t.Duration();
            string hms = string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
            return sign + (t.Days > 0 ? t.Days.ToString(CultureInfo.InvariantCulture) + "d " + hms : hms);
        }

        /// <summary>
        /// Duration as hours and minutes ("5:07"); from hoursLimit hours on as days, hours and minutes
        /// ("3d 02:00"). Without minutes only the hours (or days and hours) are shown; compact drops
        /// the leading zero of the hours.
        /// </summary>
        public static string ToSmartString(this TimeSpan t, bool withMinutes = true, int hoursLimit = 72, bool compact = false)
        {
            string sign = t < TimeSpan.Zero ? "-" : "";
            t = t.Duration();
            long totalMinutes = (long)Math.Round(t.TotalMinutes, MidpointRounding.AwayFromZero);
            long hours = totalMinutes / 60, minutes = totalMinutes % 60;
            string hFormat = compact ? "0" : "00";
            if (hours < hoursLimit)
                return sign + (withMinutes ? hours.ToString(CultureInfo.InvariantCulture) + ":" + minutes.ToString("00", CultureInfo.InvariantCulture)
                                           : hours.ToString(CultureInfo.InvariantCulture) + "h");
            long days = hours / 24;
            hours %= 24;
            return sign + days.ToString(CultureInfo.InvariantCulture) + "d " + (withMinutes
                ? hours.ToString(hFormat, CultureInfo.InvariantCulture) + ":" + minutes.ToString("00", CultureInfo.InvariantCulture)
                : hours.ToString(CultureInfo.InvariantCulture) + "h");
        }
    }
}
