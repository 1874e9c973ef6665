/*
 * Turns durations, given as TimeSpan values or counts of seconds, into display strings in several
 * styles: unit-by-unit descriptions, the one or two largest units, fixed-width countdowns, rounded
 * summaries and date-or-countdown labels. Most methods take TimeSpan components or divide the
 * seconds, then pass each number to AppenTimeUnit or GetTimeUnitText. Those two build the text
 * from a Settings object's digit format, unit labels, separator and zero policy. Many long-seconds
 * overloads convert with TimeSpan.FromSeconds and forward to the TimeSpan version, and the shorter
 * overloads forward with Settings.Default. Settings and its labels hold only readonly fields, so
 * the shared presets can be reused across calls.
 */
using System;
using System.Globalization;
using System.Text;

namespace BB.Utils {
    public static class TimeFormatter {
        /// <summary>
        /// Holds a unit's label for a count of exactly 1 or -1 (Single) and for every other count
        /// (Multiple). The label is appended to the digit format string, so it becomes literal text
        /// of a composite format: "{0}" with "h" prints 5 as "5h". A label containing braces would
        /// be parsed as a format item.
        /// </summary>
        public class TimeUnitDescription {
            public readonly string Single;
            public readonly string Multiple;

            public TimeUnitDescription(string single, string multiple)
            {
                Single = single;
                Multiple = multiple;
            }

            /// <summary>
            /// Adds no label, so only the formatted number remains; Settings.Simple uses it for
            /// digit-only output such as "01:02:03".
            /// </summary>
            public static readonly TimeUnitDescription Empty = new TimeUnitDescription(string.Empty, string.Empty);
            public static readonly TimeUnitDescription SecondsDefault = new TimeUnitDescription("s", "s");
            public static readonly TimeUnitDescription SecondsFull = new TimeUnitDescription("Second", "Seconds");
            public static readonly TimeUnitDescription MinutesDefault = new TimeUnitDescription("m", "m");
            public static readonly TimeUnitDescription MinutesFull = new TimeUnitDescription("Minute", "Minutes");
            public static readonly TimeUnitDescription MinutesShort = new TimeUnitDescription("min", "min");
            public static readonly TimeUnitDescription HoursDefault = new TimeUnitDescription("h", "h");
            public static readonly TimeUnitDescription HoursFull = new TimeUnitDescription("Hour", "Hours");
            /// <summary>
            /// Unlike the other short and one-letter labels, this one changes with the count: 1
            /// gives "1hr" and 3 gives "3hrs".
            /// </summary>
            public static readonly TimeUnitDescription HoursShort = new TimeUnitDescription("hr", "hrs");
            public static readonly TimeUnitDescription DaysDefault = new TimeUnitDescription("d", "d");
            public static readonly TimeUnitDescription DaysFull = new TimeUnitDescription("Day", "Days");
            public static readonly TimeUnitDescription WeeksDefault = new TimeUnitDescription("w", "w");
            public static readonly TimeUnitDescription WeeksFull = new TimeUnitDescription("Week", "Weeks");
        }

        public class Settings
        {
            public readonly TimeUnitDescription SecondsDescription;
            public readonly TimeUnitDescription MinutesDescription;
            public readonly TimeUnitDescription HoursDescription;
            public readonly TimeUnitDescription DaysDescription;
            /// <summary>
            /// Composite format for the number, with the unit label appended after it. "{0:00}"
            /// pads to two digits, and the trailing space in Full's "{0} " separates number and
            /// word, as in "2 Hours".
            /// </summary>
            public readonly string Format;
            /// <summary>
            /// Placed between units, and only before the second and later ones.
            /// </summary>
            public readonly string Separator;
            /// <summary>
            /// When false, a unit whose count is 0 renders as an empty string, and
            /// ToShortDescriptionString also skips zero units after the first.
            /// </summary>
            public readonly bool AllowZeroValue;

            public Settings(TimeUnitDescription seconds,
                            TimeUnitDescription minutes,
                            TimeUnitDescription hours,
                            TimeUnitDescription days,
                            string format = "{0}",
                            string separator = " ",
                            bool allowZeroValue = true)
            {
                SecondsDescription = seconds;
                MinutesDescription = minutes;
                HoursDescription = hours;
                DaysDescription = days;
                Format = format;
                Separator = separator;
                AllowZeroValue = allowZeroValue;
            }

            /// <summary>
            /// Uses the one-letter default labels with a caller-chosen number format.
            /// </summary>
            public Settings(string format, string separator = " ", bool allowZeroValue = true)
                : this(TimeUnitDescription.SecondsDefault,
                       TimeUnitDescription.MinutesDefault,
                       TimeUnitDescription.HoursDefault,
                       TimeUnitDescription.DaysDefault,
                       separator,
                       format,
                       allowZeroValue)
            {
                // These assignments run after the chained constructor, so these two fields end up
                // holding the given separator and format whatever the chained call put into them.
                Separator = separator;
                Format = format;
            }

            public static readonly Settings Default         = new Settings(TimeUnitDescription.SecondsDefault,
                                                                           TimeUnitDescription.MinutesDefault,
                                                                           TimeUnitDescription.HoursDefault,
                                                                           TimeUnitDescription.DaysDefault,
                                                                           "{0}", " ", true);
            /// <summary>
            /// Bare two-digit numbers joined by colons, so 1h 2m 3s reads "01:02:03" through
            /// ToShortDescriptionString.
            /// </summary>
            public static readonly Settings Simple          = new Settings(TimeUnitDescription.Empty,
                                                                           TimeUnitDescription.Empty,
                                                                           TimeUnitDescription.Empty,
                                                                           TimeUnitDescription.Empty,
                                                                           "{0:00}", ":", true);
            /// <summary>
            /// Same clock-like layout but with labels, so 1h 2m 3s reads "01h:02m:03s".
            /// </summary>
            public static readonly Settings SimpleDefault   = new Settings(TimeUnitDescription.SecondsDefault,
                                                                           TimeUnitDescription.MinutesDefault,
                                                                           TimeUnitDescription.HoursDefault,
                                                                           TimeUnitDescription.DaysDefault,
                                                                           "{0:00}", ":", true);
            /// <summary>
            /// Word labels after a space: 5 seconds read "5 Seconds" and 1 minute reads "1 Minute".
            /// </summary>
            public static readonly Settings Full            = new Settings(TimeUnitDescription.SecondsFull,
                                                                           TimeUnitDescription.MinutesFull,
                                                                           TimeUnitDescription.HoursFull,
                                                                           TimeUnitDescription.DaysFull,
                                                                           "{0} ", " ", true);
            /// <summary>
            /// Drops zero units, so ToShortDescriptionString renders 3605 seconds as "1h 5s"
            /// instead of "1h 0m 5s".
            /// </summary>
            public static readonly Settings DenyZero        = new Settings(TimeUnitDescription.SecondsDefault,
                                                                           TimeUnitDescription.MinutesDefault,
                                                                           TimeUnitDescription.HoursDefault,
                                                                           TimeUnitDescription.DaysDefault,
                                                                           "{0}", " ", false);
            /// <summary>
            /// Mixes short labels and denies zero units, so 2 hours 5 minutes read "2hrs 5min".
            /// </summary>
            public static readonly Settings Short           = new Settings(TimeUnitDescription.SecondsDefault,
                                                                           TimeUnitDescription.MinutesShort,
                                                                           TimeUnitDescription.HoursShort,
                                                                           TimeUnitDescription.DaysDefault,
                                                                           "{0}", " ", false);
        }



        public const string DefaultFormat       = "{0}";
        public const string DefaultSeparator    = " ";

        /// <summary>
        /// The format-only Settings constructor supplies the one-letter labels, a space separator
        /// and allowed zero units.
        /// </summary>
        public static string ToShortDescriptionString(this long seconds, string format)
        {
            Settings settings = new Settings(format);
            return ToShortDescriptionString(TimeSpan.FromSeconds(seconds), settings);
        }

        public static string ToShortDescriptionString(this TimeSpan timeSpan)
        {
            return ToShortDescriptionString(timeSpan, Settings.Default);
        }

        public static string ToShortDescriptionString(this long seconds)
        {
            return ToShortDescriptionString(TimeSpan.FromSeconds(seconds), Settings.Default);
        }

        public static string ToShortDescriptionString(this long seconds, Settings settings)
        {
            return ToShortDescriptionString(TimeSpan.FromSeconds(seconds), settings);
        }

        public static string ToMajorDescriptionString(this long seconds, Settings settings)
        {
            return ToMajorDescriptionString(TimeSpan.FromSeconds(seconds), settings);
        }

        /// <summary>
        /// Lists every unit from the largest nonzero one down to seconds, so 90061 seconds (1 day,
        /// 1 hour, 1 minute, 1 second) give "1d 1h 1m 1s" with Default. Days come from
        /// TimeSpan.Days, so long spans keep all their days in one number rather than splitting
        /// into weeks.
        /// </summary>
        public static string ToShortDescriptionString(this TimeSpan timeSpan, Settings settings)
        {
            // Spans under one second, including zero and negative ones, show only the seconds
            // component. That gives "0s" for zero, or an empty string when zero values are denied,
            // and a negative span shows its signed seconds part.
            if (timeSpan.TotalSeconds < 1)
            {
                return GetTimeUnitText(timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.AllowZeroValue);
            }

            var sb = new StringBuilder();

            if (timeSpan.Days > 0)
            {
                AppenTimeUnit(sb, timeSpan.Days, settings.DaysDescription, settings.Format, settings.Separator, settings.AllowZeroValue);
            }

            // The sb.Length test keeps leading zero units out. Once a larger unit is written, a
            // zero unit is still written when AllowZeroValue is true, so 3605 seconds give "1h 0m
            // 5s".
            if (timeSpan.Hours > 0 || (sb.Length > 0 && settings.AllowZeroValue))
            {
                AppenTimeUnit(sb, timeSpan.Hours, settings.HoursDescription, settings.Format, settings.Separator, settings.AllowZeroValue);
            }

            if (timeSpan.Minutes > 0 || (sb.Length > 0 && settings.AllowZeroValue))
            {
                AppenTimeUnit(sb, timeSpan.Minutes, settings.MinutesDescription, settings.Format, settings.Separator, settings.AllowZeroValue);
            }

            if (timeSpan.Seconds > 0 || (sb.Length > 0 && settings.AllowZeroValue))
            {
                AppenTimeUnit(sb, timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.Separator, settings.AllowZeroValue);
            }

            return sb.ToString();
        }

        public static string ToMajorAndMinorDescriptionString(this long seconds, string format)
        {
            Settings settings = new Settings(format);
            return ToMajorAndMinorDescriptionString(TimeSpan.FromSeconds(seconds), settings);
        }

        public static string ToMajorAndMinorDescriptionString(this long seconds)
        {
            return ToMajorAndMinorDescriptionString(TimeSpan.FromSeconds(seconds), Settings.Default);
        }

        public static string ToMajorAndMinorDescriptionString(this TimeSpan timeSpan)
        {
            return ToMajorAndMinorDescriptionString(timeSpan, Settings.Default);
        }

        public static string ToMajorAndMinorDescriptionString(this long seconds, Settings settings)
        {
            return ToMajorAndMinorDescriptionString(TimeSpan.FromSeconds(seconds), settings);
        }

        /// <summary>
        /// All four unit texts are built first, then the largest nonzero unit decides which pair is
        /// joined. For example, 3725 seconds (1h 2m 5s) give "1h 2m".
        /// </summary>
        public static string ToMajorAndMinorDescriptionString(this TimeSpan timeSpan, Settings settings)
        {
            string days    = GetTimeUnitText(timeSpan.Days,    settings.DaysDescription,    settings.Format, settings.AllowZeroValue);
            string hours   = GetTimeUnitText(timeSpan.Hours,   settings.HoursDescription,   settings.Format, settings.AllowZeroValue);
            string minutes = GetTimeUnitText(timeSpan.Minutes, settings.MinutesDescription, settings.Format, settings.AllowZeroValue);
            string seconds = GetTimeUnitText(timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.AllowZeroValue);

            // Zero and negative spans fall back to the seconds text, so a negative span shows its
            // signed seconds part.
            if (timeSpan.TotalSeconds <= 0)
            {
                return seconds;
            }

            if (timeSpan.Days > 0)
            {
                // An empty minor text occurs only when AllowZeroValue is false and that count is
                // 0, and it drops the separator too. So 1 day 0 hours gives "1d" with DenyZero but
                // "1d 0h" with Default.
                return string.IsNullOrEmpty(hours)
                    ? $"{days}"
                    : $"{days}{settings.Separator}{hours}";
            }

            if (timeSpan.Hours > 0)
            {
                return string.IsNullOrEmpty(minutes)
                    ? $"{hours}"
                    : $"{hours}{settings.Separator}{minutes}";
            }

            if (timeSpan.Minutes > 0)
            {
                return string.IsNullOrEmpty(seconds)
                    ? $"{minutes}"
                    : $"{minutes}{settings.Separator}{seconds}";
            }

            // Reached for spans under a minute, including positive ones below a second, which show
            // "0s" with Default.
            return seconds;
        }

        /// <summary>
        /// Uses the same selection as ToMajorAndMinorDescriptionString but keeps only the largest
        /// nonzero unit and drops the rest without rounding, so 7199 seconds give "1h".
        /// </summary>
        public static string ToMajorDescriptionString(this TimeSpan timeSpan, Settings settings)
        {
            string days    = GetTimeUnitText(timeSpan.Days,    settings.DaysDescription,    settings.Format, settings.AllowZeroValue);
            string hours   = GetTimeUnitText(timeSpan.Hours,   settings.HoursDescription,   settings.Format, settings.AllowZeroValue);
            string minutes = GetTimeUnitText(timeSpan.Minutes, settings.MinutesDescription, settings.Format, settings.AllowZeroValue);
            string seconds = GetTimeUnitText(timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.AllowZeroValue);

            if (timeSpan.TotalSeconds <= 0)
            {
                return seconds;
            }

            if (timeSpan.Days > 0)
            {
                return $"{days}";
            }

            if (timeSpan.Hours > 0)
            {
                return $"{hours}";
            }

            if (timeSpan.Minutes > 0)
            {
                return $"{minutes}";
            }

            return seconds;
        }

        public static string ToMajorTimeIntervalsString(TimeSpan timeSpan, int maxTimeIntervals)
        {
            return ToMajorTimeIntervalsString(timeSpan, maxTimeIntervals, Settings.Default);
        }

        /// <summary>
        /// Writes at most maxTimeIntervals units, starting at the largest nonzero one and keeping
        /// zero units after it. So 90061 seconds with a limit of 2 give "1d 1h", and 3605 seconds
        /// with a limit of 2 give "1h 0m".
        /// </summary>
        public static string ToMajorTimeIntervalsString(TimeSpan timeSpan, int maxTimeIntervals, Settings settings)
        {
            // Rejects a limit of 0 or below before any formatting.
            if (maxTimeIntervals < 1)
            {
                throw new ArgumentException("Must be greater than 1.", "maxTimeIntervals");
            }

            if (timeSpan.TotalSeconds < 1)
            {
                return GetTimeUnitText(timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.AllowZeroValue);
            }

            int intervals = 0;
            var text = new StringBuilder();
            if (timeSpan.Days > 0)
            {
                ++intervals;
                // AllowZeroValue is not passed on in this method, so zero units after the first
                // are always written, whatever the settings say.
                AppenTimeUnit(text, timeSpan.Days, settings.DaysDescription, settings.Format, settings.Separator);
            }
            if (intervals < maxTimeIntervals)
            {
                if (timeSpan.Hours > 0 || text.Length > 0)
                {
                    ++intervals;
                    AppenTimeUnit(text, timeSpan.Hours, settings.HoursDescription, settings.Format, settings.Separator);
                }
            }
            if (intervals < maxTimeIntervals)
            {
                if (timeSpan.Minutes > 0 || text.Length > 0)
                {
                    ++intervals;
                    AppenTimeUnit(text, timeSpan.Minutes, settings.MinutesDescription, settings.Format, settings.Separator);
                }
            }
            if (intervals < maxTimeIntervals)
            {
                // The counter is not increased here because no unit follows seconds.
                if (timeSpan.Seconds > 0 || text.Length > 0)
                {
                    AppenTimeUnit(text, timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.Separator);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Formats an already computed count with one unit's label and converts nothing, so 90
        /// passed here reads "90d" with Default.
        /// </summary>
        public static string ToDaysString(long days, Settings settings)
        {
            return GetTimeUnitText(days, settings.DaysDescription, settings.Format, settings.AllowZeroValue);
        }

        public static string ToHoursString(long hours, Settings settings)
        {
            return GetTimeUnitText(hours, settings.HoursDescription, settings.Format, settings.AllowZeroValue);
        }

        public static string ToMinutesString(long minutes, Settings settings)
        {
            return GetTimeUnitText(minutes, settings.MinutesDescription, settings.Format, settings.AllowZeroValue);
        }

        public static string ToSecondsString(long seconds, Settings settings)
        {
            return GetTimeUnitText(seconds, settings.SecondsDescription, settings.Format, settings.AllowZeroValue);
        }

        /// <summary>
        /// The "hh\\:mm" pattern prints the hours and minutes components with no sign and no days,
        /// so the sign comes from the comparison with zero. Thus -90 minutes give "-01:30" and 26
        /// hours give "+02:00".
        /// </summary>
        public static string ToSignedHoursAndMinutesString(this TimeSpan timeSpan)
        {
            var time = timeSpan.ToString("hh\\:mm");
            return timeSpan >= TimeSpan.Zero ? $"+{time}" : $"-{time}";
        }

        /// <summary>
        /// Picks the leading unit by size: up to 5400 seconds it counts whole minutes, up to 172800
        /// seconds whole hours, and above that days from the TimeSpan. After the leading unit, at
        /// most the next nonzero smaller unit follows.
        /// </summary>
        public static string ToMarketingDescriptionString(this long seconds, Settings settings)
        {
            // Zero gets its own label, "0s" with Default, because the checks below write only
            // positive counts; a negative count therefore ends as an empty string.
            if(seconds == 0)
            {
                return GetTimeUnitText(seconds, settings.SecondsDescription, settings.Format, settings.AllowZeroValue);
            }

            var sb = new StringBuilder();

            // 5400 seconds give "90m" and 5399 give "89m 59s". The remainder is then under a
            // minute, so only its seconds can follow.
            if (seconds <= 5400)
            {
                long minutes = seconds / 60L;
                if (minutes > 0)
                {
                    AppenTimeUnit(sb, minutes, settings.MinutesDescription, settings.Format, settings.Separator);
                    seconds %= 60;
                }
            }
            else if (seconds <= 172800)
            {
                // Hours can count past a day here, so 100000 seconds give "27h 46m" and the 40
                // leftover seconds are dropped.
                long hours = seconds / 3600L;
                if (hours > 0)
                {
                    AppenTimeUnit(sb, hours, settings.HoursDescription, settings.Format, settings.Separator);
                    seconds %= 3600;
                }
            }

            // Records whether a leading unit is already written, so the first further nonzero unit
            // below ends the string.
            bool payloadLargeTimeUnit = sb.Length > 0;

            TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);
            // Days are nonzero only for spans above 172800 seconds; 200000 seconds (2d 7h 33m 20s)
            // give "2d 7h".
            if (timeSpan.Days > 0)
            {
                AppenTimeUnit(sb, timeSpan.Days, settings.DaysDescription, settings.Format, settings.Separator);
                payloadLargeTimeUnit = true;
            }
            if (timeSpan.Hours > 0)
            {
                AppenTimeUnit(sb, timeSpan.Hours, settings.HoursDescription, settings.Format, settings.Separator);
                if (payloadLargeTimeUnit) { return sb.ToString(); }
                payloadLargeTimeUnit = true;
            }
            if (timeSpan.Minutes > 0)
            {
                AppenTimeUnit(sb, timeSpan.Minutes, settings.MinutesDescription, settings.Format, settings.Separator);
                if (payloadLargeTimeUnit) { return sb.ToString(); }
            }
            if (timeSpan.Seconds > 0)
            {
                AppenTimeUnit(sb, timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.Separator);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the same thresholds as ToMarketingDescriptionString but returns only the leading
        /// unit, truncated by integer division. So 200000 seconds give "2d", 172800 give "48h",
        /// 5401 give "1h" and 5400 give "90m".
        /// </summary>
        public static string ToMarketingMajorDescriptionString(long seconds, Settings settings)
        {
            if (seconds > 172800)
            {
                return GetTimeUnitText(seconds / 86400L, settings.DaysDescription, settings.Format,
                    settings.AllowZeroValue);
            }

            if (seconds > 5400)
            {
                return GetTimeUnitText(seconds / 3600L, settings.HoursDescription, settings.Format,
                    settings.AllowZeroValue);
            }

            if (seconds >= 60)
            {
                return GetTimeUnitText(seconds / 60L, settings.MinutesDescription, settings.Format,
                    settings.AllowZeroValue);
            }

            return GetTimeUnitText(seconds, settings.SecondsDescription, settings.Format, settings.AllowZeroValue);
        }

        /// <summary>
        /// Builds fixed two-digit fields joined by colons. Days appear from one full day up, hours
        /// when requested or nonzero, and minutes and seconds always. So 1 day 2 hours 3 minutes 4
        /// seconds give "01:02:03:04", and 75 seconds give "00:01:15", or "01:15" without zero
        /// hours.
        /// </summary>
        public static string ToCountdown(this TimeSpan timeSpan, bool includeZeroHours)
        {
            var sb = new StringBuilder();
            if (timeSpan.TotalDays >= 1)
            {
                sb.AppendFormat("{0:00}:", timeSpan.Days);
            }
            if (includeZeroHours || timeSpan.Hours >= 1)
            {
                sb.AppendFormat("{0:00}:", timeSpan.Hours);
            }
            sb.AppendFormat("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            return sb.ToString();
        }

        /// <summary>
        /// Always includes the hours field, so short spans still read as "00:mm:ss".
        /// </summary>
        public static string ToCountdown(this TimeSpan timeSpan)
        {
            return ToCountdown(timeSpan, true);
        }

        /// <summary>
        /// Drops leading fields by the span's totals rather than its components. So 30 seconds give
        /// "30", or "00:30" with preserveMinutes, and 3605 seconds give "01:00:05".
        /// </summary>
        public static string ToShortCountdown(this TimeSpan timeSpan, bool preserveMinutes = false)
        {
            var sb = new StringBuilder();

            if (timeSpan.TotalDays >= 1)
            {
                sb.AppendFormat("{0:00}:", timeSpan.Days);
            }

            if (timeSpan.TotalHours >= 1)
            {
                sb.AppendFormat("{0:00}:", timeSpan.Hours);
            }

            if (timeSpan.TotalMinutes >= 1 || preserveMinutes)
            {
                sb.AppendFormat("{0:00}:", timeSpan.Minutes);
            }

            sb.AppendFormat("{0:00}", timeSpan.Seconds);

            return sb.ToString();
        }

        /// <summary>
        /// Summarizes a span in two colon-joined fields whose kind depends on its length. Leftover
        /// seconds round the minutes up, and in the longer ranges leftover minutes round the hours
        /// up and leftover hours round the days up.
        /// </summary>
        public static string ToMajorAndMinorWithRoundingDescriptionString(this TimeSpan timeSpan)
        {
            var sb = new StringBuilder();

            double durationInSeconds = timeSpan.TotalSeconds;
            int weeks   = 0;
            int days    = timeSpan.Days;
            int hours   = timeSpan.Hours;
            int minutes = timeSpan.Minutes;

            // Any leftover seconds round the minutes up, and a resulting 60 carries into hours, so
            // 1h 59m 30s gives "02h:00m".
            if(timeSpan.Seconds > 0)
            {
                minutes++;
            }

            if (minutes == 60)
            {
                minutes = 0;
                hours++;
            }

            // Below 25 hours a Days value of 1 is folded back into the hours, so 24h 30m gives
            // "24h:30m".
            if (durationInSeconds < 90000) //hh:mm
            {
                if (days == 1)
                {
                    hours += 24;
                }
                AppenTimeUnit(sb, hours, TimeUnitDescription.HoursDefault, "{0:00}", ":");
                AppenTimeUnit(sb, minutes, TimeUnitDescription.MinutesDefault, "{0:00}", ":");
            }
            else if (durationInSeconds < 691200) //dd:hh
            {
                // Between 25 hours and 8 days the result is days and hours. Any minutes round the
                // hours up and 24 hours carry into a day, so 2d 23h 10m gives "03d:00h".
                if (minutes > 0)
                {
                    hours++;
                }

                //hours rounds up to a day
                if (hours == 24)
                {
                    days++;
                    hours = 0;
                }

                AppenTimeUnit(sb, days, TimeUnitDescription.DaysDefault, "{0:00}", ":");
                AppenTimeUnit(sb, hours, TimeUnitDescription.HoursDefault, "{0:00}", ":");
            }
            else //ww:dd
            {
                // From 8 days on, any partial day rounds the days up before they split into weeks,
                // so 10 days and 1 second give "01w:04d".
                if (minutes > 0)
                {
                    hours++;
                }
                if (hours > 0)
                {
                    days++;
                }

                if (days > 7)
                {
                    weeks = days / 7;
                    days %= 7;
                }

                AppenTimeUnit(sb, weeks, TimeUnitDescription.WeeksDefault, "{0:00}", ":");
                AppenTimeUnit(sb, days, TimeUnitDescription.DaysDefault, "{0:00}", ":");
            }

            return sb.ToString();
        }


        public static string ToWeeklyCountdown(this TimeSpan timeSpan)
        {
            return ToWeeklyCountdown(timeSpan, Settings.Default);
        }

        /// <summary>
        /// Shows two adjacent units chosen by size, zero values included. So 10 days 5 hours give
        /// "1w 3d", 2 days 5 hours give "2d 5h" and 3 hours 20 minutes give "3h 20m"; anything
        /// shorter shows minutes and seconds, such as "0m 45s".
        /// </summary>
        public static string ToWeeklyCountdown(this TimeSpan timeSpan, Settings settings)
        {
            var sb = new StringBuilder();

            // Holds whole weeks (Days / 7). The week label always comes from WeeksDefault, not
            // from settings.
            var days = timeSpan.Days/7;
            if (days > 0)
            {
                var remainingDays = timeSpan.Days % 7;
                AppenTimeUnit(sb, days, TimeUnitDescription.WeeksDefault, settings.Format, settings.Separator);
                AppenTimeUnit(sb, remainingDays, settings.DaysDescription, settings.Format, settings.Separator);
            }
            else if (timeSpan.TotalDays >= 1)
            {
                AppenTimeUnit(sb, timeSpan.Days, settings.DaysDescription, settings.Format, settings.Separator);
                AppenTimeUnit(sb, timeSpan.Hours, settings.HoursDescription, settings.Format, settings.Separator);
            }
            else if (timeSpan.TotalHours >= 1)
            {
                AppenTimeUnit(sb, timeSpan.Hours, settings.HoursDescription, settings.Format, settings.Separator);
                AppenTimeUnit(sb, timeSpan.Minutes, settings.MinutesDescription, settings.Format, settings.Separator);
            }
            else
            {
                AppenTimeUnit(sb, timeSpan.Minutes, settings.MinutesDescription, settings.Format, settings.Separator);
                AppenTimeUnit(sb, timeSpan.Seconds, settings.SecondsDescription, settings.Format, settings.Separator);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds a worded countdown with " : " between fields, so 1 day 2 hours 3 minutes give "1
        /// Day : 02 Hours : 03 Mins". Seconds are added only when there are no days.
        /// </summary>
        public static string ToDescriptiveCountdown(TimeSpan timespan)
        {
            var sb = new StringBuilder();
            var days = timespan.Days;
            if (days > 0)
            {
                sb.AppendFormat("{0:##} Day", days);
                if (days > 1)
                {
                    sb.Append("s");
                }
                sb.Append(" : ");
            }

            var hours = timespan.Hours;
            // The plural "s" is added only for counts above 1, so a zero count reads "00 Hour".
            sb.AppendFormat("{0:00} Hour", hours);
            if (hours > 1)
            {
                sb.Append("s");
            }
            sb.Append(" : ");

            var minutes = timespan.Minutes;
            sb.AppendFormat("{0:00} Min", minutes);
            if (minutes > 1)
            {
                sb.Append("s");
            }

            if (days == 0)
            {
                sb.Append(" : ");

                var seconds = timespan.Seconds;
                sb.AppendFormat("{0:00} Sec", seconds);
                if (seconds > 1)
                {
                    sb.Append("s");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// From one whole day on, returns the month and day reached by adding the span to Time.Now,
        /// formatted with the invariant culture; shorter spans fall back to ToCountdown with zero
        /// hours included.
        /// </summary>
        public static string ToDateOrCountdown(this TimeSpan timeSpan)
        {
            if(timeSpan.Days > 0)
            {
                return (Time.Now + timeSpan).ToString("MM/dd", CultureInfo.InvariantCulture);
            }

            return ToCountdown(timeSpan);
        }

        /// <summary>
        /// From one whole day on, shows the day count followed by the label ToQuantity picks from
        /// the two given forms; shorter spans use ToCountdown.
        /// </summary>
        public static string ToDaysLeftOrCountdown(this TimeSpan timeSpan)
        {
            if (timeSpan.Days > 0)
            {
                return $"{timeSpan.Days} {timeSpan.Days.ToQuantity("Day Left!", "Days Left!")}";
            }
            return ToCountdown(timeSpan);
        }

        /// <summary>
        /// Has three tiers. More than 7 whole days give the target date as "MM/dd" from Time.Now, 1
        /// to 7 days give a day count, and anything shorter gives a countdown.
        /// </summary>
        public static string ToDateOrDaysLeftOrCountdown(TimeSpan timeSpan)
        {
            if(timeSpan.Days > 7)
            {
                return (Time.Now + timeSpan).ToString("MM/dd", CultureInfo.InvariantCulture);
            }

            if(timeSpan.Days > 0)
            {
                return $"{timeSpan.Days} {timeSpan.Days.ToQuantity("Day", "Days")}";
            }

            return ToCountdown(timeSpan);
        }

        public static (string, string) GetHighestTimeUnitNameAndValue(long seconds)
        {
            return GetHighestTimeUnitNameAndValue(TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Picks the largest nonzero component among days, hours and minutes, falling back to
        /// seconds. It returns the label from ToQuantity and the number as text. A span with a
        /// negative seconds component skips the selection and returns an empty name with "0".
        /// </summary>
        public static (string, string)GetHighestTimeUnitNameAndValue(TimeSpan timeSpan)
        {
            var name   = string.Empty;
            var value  = 0;

            if(timeSpan.Seconds >= 0)
            {
                if(timeSpan.Days > 0)
                {
                    value   = timeSpan.Days;
                    name    = value.ToQuantity("Day");
                }
                else if(timeSpan.Hours > 0)
                {
                    value   = timeSpan.Hours;
                    name    = value.ToQuantity("Hour");
                }
                else if (timeSpan.Minutes > 0)
                {
                    value   = timeSpan.Minutes;
                    name    = value.ToQuantity("Minute");
                }
                else
                {
                    value   = timeSpan.Seconds;
                    name    = value.ToQuantity("Second");
                }
            }

            return (name, value.ToString());
        }

        /// <summary>
        /// Appends the label to the digit format and formats the count with it under the current
        /// culture, so "{0:00}" with "h" turns 5 into "05h". A zero count returns an empty string
        /// when zero values are denied.
        /// </summary>
        private static string GetTimeUnitText(long count, TimeUnitDescription description, string digitsFormat, bool allowZeroValue = true)
        {
            string format = digitsFormat;
            if(count == 0 && !allowZeroValue)
            {
                return string.Empty;
            }

            // Counts of 1 and -1 take the singular label; every other count, including 0, takes
            // the plural.
            if (count == 1 || count == -1)
            {
               format += description.Single;
            }
            else
            {
                format += description.Multiple;
            }
            return string.Format(format, count);
        }

        /// <summary>
        /// Writes the separator only when the builder already holds text, so the first unit never
        /// gets a leading separator; the unit text then comes from GetTimeUnitText.
        /// </summary>
        private static void AppenTimeUnit(StringBuilder stringBuilder, long count, TimeUnitDescription description, string format, string separator, bool allowZeroValue = true)
        {
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(separator);
            }
            var timeUnitText = GetTimeUnitText(count, description, format, allowZeroValue);
            stringBuilder.Append(timeUnitText);
        }
    }
}
