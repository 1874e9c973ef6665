/*
 * Static helpers for date arithmetic: Monday-based week numbers, day and week starts (plain or
 * resolved in a time zone and returned as UTC), localized duration strings, an overlap test for
 * half-open ranges, and numbered parameter substitution in error messages.
 */
using lornerex.App.Localization;
namespace NorvaBex.Time;
internal class ClockUtil
{
    /// <summary>
    /// Localized unit labels. Each is cast to string when a duration is formatted.
    /// </summary>
    public static bbLoc DaysLabel = new bbLoc(UtlDB.mc_clockutil_days, UtlDB.ss_ND_clockutil_days, bbLocalizationPriority.Normal, UtlDB.mc_clockutil_days);
    public static bbLoc HoursLabel = new bbLoc(UtlDB.mc_clockutil_hours, UtlDB.ss_ND_clockutil_hours, bbLocalizationPriority.Normal, UtlDB.mc_clockutil_hours);
    public static bbLoc MinutesLabel = new bbLoc(UtlDB.mc_clockutil_minutes, UtlDB.ss_ND_clockutil_minutes, bbLocalizationPriority.Normal, UtlDB.mc_clockutil_minutes);
    public static bbLoc SecondsLabel = new bbLoc(UtlDB.mc_clockutil_seconds, UtlDB.ss_ND_clockutil_seconds, bbLocalizationPriority.Normal, UtlDB.mc_clockutil_seconds);

    public static double AbsMinutes(TimeSpan ts) { return Math.Abs(ts.TotalMinutes); }

    /// <summary>
    /// The sign is dropped, so the argument order does not matter.
    /// </summary>
    public static double MinutesBetween(DateTime onedate, DateTime twodate) { return AbsMinutes(onedate.Subtract(twodate)); }

    /// <summary>
    /// Weeks start on Monday: Sunday (0) is remapped to 7, and firstweek is the number of days
    /// before the first Monday. Example: Jan 1 on a Thursday gives firstweek 4; Jan 1 computes
    /// ceiling(-3/7) = 0 and gets +1, so week 1; Monday Jan 5 gives ceiling(1/7) + 1 = 2.
    /// </summary>
    public static int WeekOfYear(DateTime date)
    {
        var isLeap = false;
        var dayofyear = date.DayOfYear;
        var firstdayofyear = ((int) new DateTime(date.Year, 1, 1).DayOfWeek);
        var lastdayofyear = ((int) new DateTime(date.Year, 12, 31).DayOfWeek);
        if (firstdayofyear == 0)
            firstdayofyear = 7;
        if (lastdayofyear == 0)
            lastdayofyear = 7;
        var firstweek = 8 - firstdayofyear;
        // isLeap is set when the year starts or ends on a Thursday. Only then can week 53 stand;
        // otherwise it is folded to week 1.
        if (firstdayofyear == 4 | lastdayofyear == 4)
            isLeap = true;
        var weekofyear = Convert.ToInt32(Math.Ceiling((dayofyear - firstweek) / 7d));
        if (firstweek >= 4)
            weekofyear += 1;
        if (weekofyear > 52 & isLeap == false)
            weekofyear = 1;
        // Week 0 means the date belongs to the last week of the previous year, which is found
        // recursively from that year's Dec 31.
        if (weekofyear == 0)
            weekofyear = WeekOfYear(new DateTime(date.Year - 1, 12, 31));

        return weekofyear;
    }

    public static DateTime StartOfYear(DateTime date)
    {
        return new DateTime(date.Year, 1, 1);
    }

    public static DateTime StartOfMonth(DateTime date)
    {
        return new DateTime(date.Year, date.Month, 1);
    }

    /// <summary>
    /// Drops seconds and sub-second ticks. Like the other truncation helpers, it returns a DateTime
    /// of Unspecified kind.
    /// </summary>
    public static DateTime TruncateToMinute(DateTime date)
    {
        return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
    }

    public static DateTime StartOfDay(DateTime date)
    {
        return new DateTime(date.Year, date.Month, date.Day);
    }

    /// <summary>
    /// The input is read as UTC, converted to the zone's local time, cut to local midnight and
    /// converted back. Example: 23:30 UTC in a UTC+2 zone is 01:30 local on the next day, so the
    /// result is that day's midnight, 22:00 UTC.
    /// </summary>
    public static DateTime StartOfDayUtc(DateTime date, TimeZoneInfo inZone)
    {
        var localdate = TimeZoneInfo.ConvertTimeFromUtc(date, inZone);
        return TimeZoneInfo.ConvertTimeToUtc(StartOfDay(localdate), inZone);
    }

    /// <summary>
    /// Steps back to Monday; for example, a Sunday goes back six days. The default branch only
    /// returns the truncated day.
    /// </summary>
    public static DateTime StartOfWeek(DateTime date)
    {
        var val = StartOfDay(date);
        switch (val.DayOfWeek)
        {
            case DayOfWeek.Monday:
                return val;
            case DayOfWeek.Tuesday:
                return val.AddDays(-1);
            case DayOfWeek.Wednesday:
                return val.AddDays(-2);
            case DayOfWeek.Thursday:
                return val.AddDays(-3);
            case DayOfWeek.Friday:
                return val.AddDays(-4);
            case DayOfWeek.Saturday:
                return val.AddDays(-5);
            case DayOfWeek.Sunday:
                return val.AddDays(-6);
            default:
                return val;
        }
    }

    public static DateTime StartOfWeekUtc(DateTime date, TimeZoneInfo inZone)
    {
        var localdate = TimeZoneInfo.ConvertTimeFromUtc(date, inZone);
        return TimeZoneInfo.ConvertTimeToUtc(StartOfWeek(localdate), inZone);
    }

    /// <summary>
    /// Moves back seven local days before converting, so the result uses the zone's offset at that
    /// earlier week.
    /// </summary>
    public static DateTime StartOfPreviousWeekUtc(DateTime date, TimeZoneInfo inZone)
    {
        var localdate = TimeZoneInfo.ConvertTimeFromUtc(date, inZone);
        return TimeZoneInfo.ConvertTimeToUtc(StartOfWeek(localdate).AddDays(-7), inZone);
    }

    public static DateTime StartOfNextWeekUtc(DateTime date, TimeZoneInfo inZone)
    {
        var localdate = TimeZoneInfo.ConvertTimeFromUtc(date, inZone);
        return TimeZoneInfo.ConvertTimeToUtc(StartOfWeek(localdate).AddDays(7), inZone);
    }

    /// <summary>
    /// Fractional minutes are cut off by the int cast. The tests use the fractional TotalDays and
    /// TotalHours, so every positive input shows all three parts, with 0 where a part is empty,
    /// while zero or negative input shows minutes only. Example: 1500 gives 1 day, 1 hour, 0
    /// minutes.
    /// </summary>
    public static string FormatDaysHoursMinutes(double minutes)
    {
        var origtime = new TimeSpan(0, (int)minutes, 0);
        var result = string.Empty;
        if (origtime.TotalDays > 0)
        {
            result = result + ((int)origtime.TotalDays).ToString() + (string)DaysLabel + UtlDB.ss_space;
        }

        if (origtime.TotalHours > 0)
        {
            result = result + origtime.Hours.ToString() + (string)HoursLabel + UtlDB.ss_space;
        }

        result = result + origtime.Minutes.ToString() + (string)MinutesLabel;
        return result.ToString();
    }

    /// <summary>
    /// The hour part is total hours and can go above 23; for example, 1500 minutes gives 25 hours 0
    /// minutes.
    /// </summary>
    public static string FormatHoursMinutes(double minutes)
    {
        var origtime = new TimeSpan(0, (int)minutes, 0);
        var result = string.Empty;
        if (origtime.TotalHours > 0)
        {
            result = result + ((int)origtime.TotalHours).ToString() + (string)HoursLabel + UtlDB.ss_space;
        }

        result = result + origtime.Minutes.ToString() + (string)MinutesLabel;
        return result.ToString();
    }

    /// <summary>
    /// Milliseconds are dropped. Hours are total hours, as in FormatHoursMinutes.
    /// </summary>
    public static string FormatHoursMinutesSeconds(TimeSpan metime)
    {
        var result = string.Empty;
        if (metime.TotalHours > 0)
        {
            result = result + ((int)metime.TotalHours).ToString() + (string)HoursLabel + UtlDB.ss_space;
        }

        result = result + metime.Minutes.ToString() + (string)MinutesLabel + UtlDB.ss_space;
        result = result + metime.Seconds.ToString() + (string)SecondsLabel;
        return result.ToString();
    }

    /// <summary>
    /// Treats both ranges as half-open, so ranges that only touch do not overlap. Example:
    /// 08:00–10:00 and 10:00–12:00 fail all four tests and return false.
    /// </summary>
    public static bool Overlaps(DateTime fromOne, DateTime toOne, DateTime fromTwo, DateTime toTwo)
    {
        if (fromTwo >= fromOne & fromTwo < toOne)
            return true;
        else if (toTwo > fromOne & toTwo <= toOne)
            return true;
        else if (fromOne >= fromTwo & fromOne < toTwo)
            return true;
        else if (toOne > fromTwo & toOne <= toTwo)
            return true;
        else
            return false;
    }

    /// <summary>
    /// A null message returns the fixed error text. Otherwise each parameter at index t replaces
    /// every occurrence of the specifier followed by t+1, so the first parameter fills placeholder
    /// 1.
    /// </summary>
    public static string FormatError(string? error, string[]? paramsn)
    {
        if (error == null)
        {
            return UtlDB.ss_N_s_r_c_i_k_p_t_error;
        }
        if (paramsn != null)
        {
            for (var t = 0; t < paramsn.Length; t++)
            {
                var replacetext = UtlDB.ss_paramspecifier + Convert.ToString(t + 1);
                error = error.Replace(replacetext, paramsn[t]);
            }
        }
        return error;
    }
}
