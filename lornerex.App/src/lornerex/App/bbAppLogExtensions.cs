/*
 * Small independent extension helpers. They do JSON round-trips through System.Text.Json with
 * default options and turn byte arrays into upper-case hex or Base64. Most of them work on
 * DateTime: rounding to calendar boundaries, Monday-based weeks, month spans, month and day names
 * taken from Tools.bbDateTime, interval overlap and time-zone shifting. One helper picks the
 * innermost exception message; the helpers call only their own overloads or StartOfTheDay.
 */
using System;
using System.Text.Json;

namespace lornerex.App
{
    public static class Json_Extensions
    {
        /// <summary>
        /// Default serializer options: only public properties are written, under their declared
        /// names.
        /// </summary>
        public static string ToJson<T>(this T obj)
        {
            return JsonSerializer.Serialize(obj); // s = serialized json object string
        }

        /// <summary>
        /// The JSON literal null gives null for reference types; malformed input throws
        /// JsonException.
        /// </summary>
        public static T? FromJson<T>(this string json)
        {
            return JsonSerializer.Deserialize<T>(json);
        }
    }

    public static class ByteArray_Extensions
    {
        /// <summary>
        /// Writes two characters per byte, high nibble first. A nibble above 9 is offset to A..F
        /// (10 + 0x37 is A) and the others to 0..9, so 0x3C becomes 3C. An empty array gives an
        /// empty string.
        /// </summary>
        public static string ToHexString(this byte[] bytes)
        {
            char[] c = new char[bytes.Length * 2];

            byte b;
            // cx advances twice per byte: once in the loop header and once in c[++cx].
            for (int bx = 0, cx = 0; bx < bytes.Length; ++bx, ++cx)
            {
                b = ((byte)(bytes[bx] >> 4));
                c[cx] = (char)(b > 9 ? b + 0x37 : b + 0x30);

                b = ((byte)(bytes[bx] & 0x0F));
                c[++cx] = (char)(b > 9 ? b + 0x37 : b + 0x30);
            }

            return new string(c);
        }

        public static string ToBase64String(this byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }
    }

    public static class DateTime_Extensions
    {
        /// <summary>
        /// Truncates to the tenth of a second: 456 ms becomes 400. Like the other builders here,
        /// the new DateTime has Kind Unspecified and loses ticks below one millisecond.
        /// </summary>
        public static DateTime StartOfTheSecondTenths(this DateTime datetime)
        {
            int m = (datetime.Millisecond / 100) * 100;
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, datetime.Second, m);
        }

        public static DateTime StartOfTheSecond(this DateTime datetime)
        {
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, datetime.Second, 0);
        }

        public static DateTime StartOfTheMinute(this DateTime datetime)
        {
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, 0, 0);
        }

        /// <summary>
        /// Rounds up to the next whole minute unless already on one: 12:30:00.000 stays, while
        /// 12:30:00.001 becomes 12:31. Ticks below a millisecond are not checked.
        /// </summary>
        public static DateTime EndOfTheMinute(this DateTime datetime)
        {
            DateTime dt= new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, 0, 0);
            if (datetime.Second != 0 || datetime.Millisecond != 0) dt =dt.AddMinutes(1);
            return dt;
        }

        public static DateTime StartOfTheHour(this DateTime datetime)
        {
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, 0, 0, 0);
        }

        public static DateTime StartOfTheDay(this DateTime datetime)
		{
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, 0, 0, 0,0);
        }

        public static DateTime StartOfTheMonth(this DateTime datetime)
        {
            return new DateTime(datetime.Year, datetime.Month, 1, 0, 0, 0, 0);
        }

        public static DateTime StartOfTheYear(this DateTime datetime)
        {
            return new DateTime(datetime.Year, 1, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Negative when end is before start.
        /// </summary>
        public static double MinuteSpan(this DateTime start, DateTime end)
        {
            return end.Subtract(start).TotalMinutes;
        }

        /// <summary>
        /// Weeks start on Monday: a Sunday moves back six days to the Monday before, at midnight.
        /// </summary>
        public static DateTime StartOfTheWeek(this DateTime time)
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
        /// Gives a Monday-based week number in which week 1 is the first week holding at least four
        /// days of the year, and a year has 53 weeks only when it starts or ends on a Thursday.
        /// Sunday's 0 is remapped to 7 first. In a year starting on Thursday, firstWeekDays is 4,
        /// and day 5 gives ceil((5-4)/7) = 1, plus 1 for the first partial week, so week 2. In a
        /// year starting on Saturday, firstWeekDays is 2, day 1 gives 0, and the previous year's
        /// last week is used.
        /// </summary>
        public static int WeekOfTheYear(this DateTime date)
        {
            Boolean is53weeks = false;

            int dayOfYear = date.DayOfYear;

            int firstDayWeekday = (int)(new DateTime(date.Year, 1, 1)).DayOfWeek;

            int lastDayWeekday = (int)(new DateTime(date.Year, 12, 31)).DayOfWeek;

            if (firstDayWeekday == 0)
                firstDayWeekday = 7;
            if (lastDayWeekday == 0)
                lastDayWeekday = 7;

            int firstWeekDays = 8 - firstDayWeekday;

            if (firstDayWeekday == 4 || lastDayWeekday == 4)
                is53weeks = true;

            int weekOfTheYear = (int)Math.Ceiling((dayOfYear - firstWeekDays) / 7.0);

            if (firstWeekDays >= 4)
                weekOfTheYear++;

            // Days past week 52 in a year without a 53rd week belong to week 1 of the next year.
            if (weekOfTheYear > 52 && !is53weeks)
                weekOfTheYear = 1;
            if (weekOfTheYear == 0)
                weekOfTheYear = WeekOfTheYear(new DateTime(date.Year - 1, 12, 31));

            return weekOfTheYear;
        }

        /// <summary>
        /// Counts whole calendar months from t2 to t1 and ignores days: t1 in March and t2 in
        /// November of the year before give 12 + (3 - 11) = 4.
        /// </summary>
        public static int MonthSpan(this DateTime t1, DateTime t2)
        {
            int mspan = t1.Month - t2.Month;
            return (((t1.Year - t2.Year) * 12) + mspan);
        }

        public static string MonthName(this DateTime t)
        {
            return MonthName(t.Month);
        }

        /// <summary>
        /// Any non-null code throws NotSupportedException, and a month outside 1..12 throws an
        /// Exception.
        /// </summary>
        public static string MonthName(int month, string code=null)
        {
            if (code != null) throw new NotSupportedException();

            switch (month)
            {
                case 1: return Tools.bbDateTime.strLeden;
                case 2: return Tools.bbDateTime.strUnor;
                case 3: return Tools.bbDateTime.strBrezen;
                case 4: return Tools.bbDateTime.strDuben;
                case 5: return Tools.bbDateTime.strKveten;
                case 6: return Tools.bbDateTime.strCerven;
                case 7: return Tools.bbDateTime.strCervenec;
                case 8: return Tools.bbDateTime.strSrpen;
                case 9: return Tools.bbDateTime.strZari;
                case 10: return Tools.bbDateTime.strRijen;
                case 11: return Tools.bbDateTime.strListopad;
                case 12: return Tools.bbDateTime.strProsinec;
            }

            throw new Exception("Invalid month number !");
        }

        public static string DayShortName(this DateTime t)
        {
            return DayShortName(t.DayOfWeek);
        }

        public static string DayShortName(DayOfWeek day)
        {
            if (day == DayOfWeek.Monday) return Tools.bbDateTime.strPO;
            if (day == DayOfWeek.Tuesday) return Tools.bbDateTime.strUT;
            if (day == DayOfWeek.Wednesday) return Tools.bbDateTime.strST;
            if (day == DayOfWeek.Thursday) return Tools.bbDateTime.strCT;
            if (day == DayOfWeek.Friday) return Tools.bbDateTime.strPA;
            if (day == DayOfWeek.Saturday) return Tools.bbDateTime.strSO;
            if (day == DayOfWeek.Sunday) return Tools.bbDateTime.strNE;
            // Reached only for DayOfWeek values outside the seven named days.
            return "??";
        }

        /// <summary>
        /// Treats each interval as start-inclusive and end-exclusive, so intervals that only touch
        /// (I1end equal to I2start) do not intersect. An interval lying wholly inside the other is
        /// caught by the first or third test.
        /// </summary>
        public static bool Intersects(DateTime I1start, DateTime I1end, DateTime I2start, DateTime I2End)
        {
            if (I2start >= I1start && I2start < I1end) return true;
            if (I2End > I1start && I2End <= I1end) return true;

            if (I1start >= I2start && I1start < I2End) return true;
            if (I1end > I2start && I1end <= I2End) return true;

            return false;
        }

        /// <summary>
        /// Any Kind on localTime is overridden, and the offset the zone reports for that time is
        /// subtracted: with an offset of +2 hours, 14:00 becomes 12:00 UTC.
        /// </summary>
        public static DateTime ConvertToUtc(DateTime localTime, TimeZoneInfo local)
        {
            localTime = DateTime.SpecifyKind(localTime, DateTimeKind.Local);
            return DateTime.SpecifyKind(localTime - local.GetUtcOffset(localTime), DateTimeKind.Utc);
        }

        /// <summary>
        /// The reverse of ConvertToUtc: it adds the zone's offset for the UTC time and marks the
        /// result Local.
        /// </summary>
        public static DateTime ConvertFromUtc(DateTime utcTime, TimeZoneInfo local)
        {
            utcTime = DateTime.SpecifyKind(utcTime, DateTimeKind.Utc);
            return DateTime.SpecifyKind(utcTime + local.GetUtcOffset(utcTime), DateTimeKind.Local);
        }
    }

    // Exceptions
    public static class Exception_Extensions
    {
        /// <summary>
        /// Follows InnerException down to the innermost exception and returns only its message; the
        /// outer messages are not included.
        /// </summary>
        public static string MessageOrInnerMessage(this Exception ex)
        {
            if (ex.InnerException != null) return MessageOrInnerMessage(ex.InnerException);
            return ex.Message;
        }
    }
}
