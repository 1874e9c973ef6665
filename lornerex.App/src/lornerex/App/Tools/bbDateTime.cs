/*
 * Calendar helpers: truncating a DateTime to a unit, a Monday-based week start and week number,
 * month arithmetic, interval overlap and time-zone shifts. Czech month names and two-letter
 * weekday names are held as bbLoc values. The truncating helpers rebuild the value with the
 * DateTime constructor, so Kind becomes Unspecified and ticks below a millisecond are lost.
 * WeekOfTheYear calls itself once for early-January dates that belong to the previous year's last
 * week.
 */
using lornerex.App;
using lornerex.App.Localization;
using System;
using System.Net.Mail;


namespace lornerex.App.Tools;

public class bbDateTime
{
    /// <summary>
    /// MonthName returns the month names and DayShortName the weekday names, each through an
    /// explicit cast of the bbLoc to string.
    /// </summary>
    public static readonly bbLoc strLeden = new bbLoc("lornerex.Core.bbDateTime.Leden","Leden",bbLocalizationPriority.Ever);
    public static readonly bbLoc strUnor = new bbLoc("lornerex.Core.bbDateTime.Únor","Únor",bbLocalizationPriority.Ever);
    public static readonly bbLoc strBrezen = new bbLoc("lornerex.Core.bbDateTime.Březen","Březen",bbLocalizationPriority.Ever);
    public static readonly bbLoc strDuben = new bbLoc("lornerex.Core.bbDateTime.Duben","Duben",bbLocalizationPriority.Ever);
    public static readonly bbLoc strKveten = new bbLoc("lornerex.Core.bbDateTime.Květen","Květen",bbLocalizationPriority.Ever);
    public static readonly bbLoc strCerven = new bbLoc("lornerex.Core.bbDateTime.Červen","Červen",bbLocalizationPriority.Ever);
    public static readonly bbLoc strCervenec = new bbLoc("lornerex.Core.bbDateTime.Červenec","Červenec",bbLocalizationPriority.Ever);
    public static readonly bbLoc strSrpen = new bbLoc("lornerex.Core.bbDateTime.Srpen","Srpen",bbLocalizationPriority.Ever);
    public static readonly bbLoc strZari = new bbLoc("lornerex.Core.bbDateTime.Září","Září",bbLocalizationPriority.Ever);
    public static readonly bbLoc strRijen = new bbLoc("lornerex.Core.bbDateTime.Říjen","Říjen",bbLocalizationPriority.Ever);
    public static readonly bbLoc strListopad = new bbLoc("lornerex.Core.bbDateTime.Listopad","Listopad",bbLocalizationPriority.Ever);
    public static readonly bbLoc strProsinec = new bbLoc("lornerex.Core.bbDateTime.Prosinec","Prosinec",bbLocalizationPriority.Ever);
    public static readonly bbLoc strPO = new bbLoc("lornerex.Core.bbDateTime.Po","po",bbLocalizationPriority.Ever, "Monday two characters");
    public static readonly bbLoc strUT = new bbLoc("lornerex.Core.bbDateTime.Út","út",bbLocalizationPriority.Ever , "Tuesday two characters");
    public static readonly bbLoc strST = new bbLoc("lornerex.Core.bbDateTime.St","st",bbLocalizationPriority.Ever , "Wednesday two characters");
    public static readonly bbLoc strCT = new bbLoc("lornerex.Core.bbDateTime.Čt","čt",bbLocalizationPriority.Ever , "Thursday two characters");
    public static readonly bbLoc strPA = new bbLoc("lornerex.Core.bbDateTime.Pá","pá",bbLocalizationPriority.Ever , "Friday two characters");
    public static readonly bbLoc strSO = new bbLoc("lornerex.Core.bbDateTime.So","so",bbLocalizationPriority.Ever , "Saturday two characters");
    public static readonly bbLoc strNE = new bbLoc("lornerex.Core.bbDateTime.Ne","ne",bbLocalizationPriority.Ever , "Sunday two characters");

    public static DateTime StartOfTheSecondTenths( DateTime datetime)
    {
        // Integer division truncates to whole tenths: 987 ms becomes 9, then 900 ms.
        int ms = (datetime.Millisecond /100)*100;
        return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute , datetime.Second, ms);
    }
    
    
    public static DateTime StartOfTheSecond( DateTime datetime)
    {
        return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute , datetime.Second, 0);
    }

    public static DateTime StartOfTheMinute(DateTime datetime)
    {
        return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, 0, 0);
    }

    public static DateTime StartOfTheHour(DateTime datetime)
    {
        return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, 0, 0, 0);
    }

    public static DateTime StartOfTheDay(DateTime datetime)
    {
        return new DateTime(datetime.Year, datetime.Month, datetime.Day, 0, 0, 0, 0);
    }

    public static DateTime StartOfTheMonth(DateTime datetime)
    {
        return new DateTime(datetime.Year, datetime.Month, 1, 0, 0, 0, 0);
    }

    public static DateTime StartOfTheYear(DateTime datetime)
    {
        return new DateTime(datetime.Year, 1, 1, 0, 0, 0, 0);
    }

    /// <summary>
    /// Returns fractional minutes, negative when end is before start; 90 seconds gives 1.5.
    /// </summary>
    public static double MinuteSpan(DateTime start, DateTime end)
    {
        TimeSpan sp = end.Subtract(start);
        return sp.TotalMinutes;
    }

    /// <summary>
    /// Weeks start on Monday at midnight. A Sunday goes back six days, and a Monday returns its own
    /// midnight.
    /// </summary>
    public static DateTime StartOfTheWeek(DateTime time)
    {
        time = StartOfTheDay(time);
        switch (time.DayOfWeek)
        {
            case DayOfWeek.Monday:
                return time;
            case DayOfWeek.Tuesday:
                return time.AddDays(-1);
            case DayOfWeek.Wednesday:
                return time.AddDays(-2);
            case DayOfWeek.Thursday:
                return time.AddDays(-3);
            case DayOfWeek.Friday:
                return time.AddDays(-4);
            case DayOfWeek.Saturday:
                return time.AddDays(-5);
            case DayOfWeek.Sunday:
                return time.AddDays(-6);
            default:
                return time;
        }
    }
    
    /// <summary>
    /// zacatek and konec are the weekdays of January 1 and December 31, with Sunday moved from 0 to
    /// 7 so that Monday is 1. zbytek counts the days of the first partial week; when it is 4 or
    /// more (January 1 falls Monday to Thursday), that partial week counts as week 1. Only a year
    /// that starts or ends on a Thursday keeps a week 53; otherwise that week becomes week 1 of the
    /// next year. Week 0 means the date belongs to the previous year's last week.
    /// </summary>
    public static int WeekOfTheYear( DateTime date )
    {
        bool umisten = false; // rozhodni, jak je vlozeny do roku

        int den = date.DayOfYear;
        int zacatek = (int)(new DateTime(date.Year, 1, 1).DayOfWeek);
        int konec = (int)(new DateTime(date.Year, 12, 31).DayOfWeek);

        if (zacatek == 0) zacatek = 7;
        if (konec == 0) konec = 7;

        int zbytek = 8 - zacatek;
        
        if (zacatek == 4 || konec == 4) umisten = true;

        // With January 1 on a Friday, zbytek is 3. Day 1 gives ceiling(-2/7) = 0, which recurses,
        // while day 4, a Monday, gives ceiling(1/7) = 1.
        int tyden = (int)Math.Ceiling((den - zbytek) / 7.0);

        if (zbytek >= 4) tyden++;

        if (tyden > 52 && !umisten) tyden = 1;

        if (tyden == 0) tyden = WeekOfTheYear(new DateTime(date.Year - 1, 12, 31));
    
        return tyden;
    }

    /// <summary>
    /// Counts calendar-month steps from t2 to t1 and ignores days. For example, t1 in March and t2
    /// in November of the year before give 12 + (3 - 11) = 4. The result is negative when t1 is
    /// earlier.
    /// </summary>
    public static int MonthSpan( DateTime t1,  DateTime t2)
    {
        int m = t1.Month - t2.Month;
        int result = (t1.Year - t2.Year) * 12 + m;
        return result;
    }

    /// <summary>
    /// Any non-null code throws NotImplementedException, and month numbers outside 1-12 throw.
    /// </summary>
    public static string MonthName(int month, string code = null)
    {
        if (code != null) throw new NotImplementedException();

        switch (month)
        {
            case 1: return  (string) strLeden;
            case 2: return  (string) strUnor;
            case 3: return  (string) strBrezen;
            case 4: return  (string) strDuben;
            case 5: return  (string) strKveten;
            case 6: return  (string) strCerven;
            case 7: return  (string) strCervenec;
            case 8: return  (string) strSrpen;
            case 9: return  (string) strZari;
            case 10:return  (string) strRijen;
            case 11:return  (string) strListopad;
            case 12:return  (string) strProsinec;
            default:
                throw new Exception("Invalid month number !");
        }
    }

    public static string DayShortName(DayOfWeek day)
    {
        if (day == DayOfWeek.Monday) return  (string) strPO;
        if (day == DayOfWeek.Tuesday) return  (string) strUT;
        if (day == DayOfWeek.Wednesday) return  (string) strST;
        if (day == DayOfWeek.Thursday) return  (string) strCT;
        if (day == DayOfWeek.Friday) return  (string) strPA;
        if (day == DayOfWeek.Saturday) return  (string) strSO;
        if (day == DayOfWeek.Sunday) return  (string) strNE;
        return "??";
    }

  
    /// <summary>
    /// Vraci true pokud se dané intervaly překrývají
    /// </summary>
    public static bool Intersects( DateTime I1start, DateTime I1end, DateTime I2start, DateTime I2End )
    {
        // Intervals are treated as half-open, with the start included and the end excluded, so
        // intervals that only touch do not overlap. 10:00-12:00 and 12:00-13:00 fail all four
        // checks, while 10:00-12:00 and 11:00-13:00 match the first. The third check catches the
        // first interval lying wholly inside the second.
        if (I2start >= I1start && I2start < I1end) return true;
        if (I2End   >  I1start && I2End <= I1end ) return true;
        if (I1start >= I2start && I1start < I2End) return true;
        if (I1end   >  I2start && I1end <= I2End ) return true;
        return false;
    }
    
    public static DateTime ConvertToUtc(DateTime localTime, TimeZoneInfo local)
    {
        // The input is marked Local and the zone's offset is subtracted before the result is
        // marked Utc. With an offset of +2 hours, 10:00 becomes 08:00 UTC.
        localTime = DateTime.SpecifyKind(localTime, DateTimeKind.Local);
        var u = localTime - local.GetUtcOffset( localTime );
        return DateTime.SpecifyKind(u,DateTimeKind.Utc);
    }
    
    public static DateTime ConvertFromUtc(DateTime utcTime, TimeZoneInfo local)
    {
        // Adds the zone's offset at that UTC instant and marks the result Local, even when the
        // zone is not the machine's own.
        utcTime = DateTime.SpecifyKind(utcTime, DateTimeKind.Utc);
        var d = utcTime + local.GetUtcOffset( utcTime );
        return DateTime.SpecifyKind(d, DateTimeKind.Local);
    }
}
