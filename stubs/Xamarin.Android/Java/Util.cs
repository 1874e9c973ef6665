// Stand-in for the Xamarin.Android binding of java.util (dates, locales, currencies, time zones, calendar) and java.util.concurrent.TimeUnit, over .NET's own data.
using System;
using System.Globalization;
using System.Linq;

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long time)
        {
            Time = time;
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; set; }

        public bool After(Date when) => Time > when.Time;

        public bool Before(Date when) => Time < when.Time;
    }

    public sealed class Locale : Java.Lang.Object
    {
        internal readonly CultureInfo Culture;

        private Locale(CultureInfo culture)
        {
            Culture = culture;
        }

        public static Locale Default => new Locale(CultureInfo.CurrentCulture);

        public static Locale[] GetAvailableLocales()
        {
            return CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(c => new Locale(c)).ToArray();
        }

        public override string ToString() => Culture.Name.Replace('-', '_');
    }

    public sealed class Currency : Java.Lang.Object
    {
        private readonly RegionInfo _region;

        private Currency(RegionInfo region)
        {
            _region = region;
        }

        public string CurrencyCode => _region.ISOCurrencySymbol;

        public static Currency GetInstance(Locale locale)
        {
            return new Currency(new RegionInfo(locale.Culture.Name));
        }

        public string GetSymbol(Locale locale)
        {
            return locale.Culture.Name == _region.Name || new RegionInfo(locale.Culture.Name).ISOCurrencySymbol == CurrencyCode
                ? _region.CurrencySymbol
                : CurrencyCode;
        }
    }

    public class TimeZone : Java.Lang.Object
    {
        private readonly TimeZoneInfo _zone;

        private TimeZone(TimeZoneInfo zone)
        {
            _zone = zone;
        }

        public static TimeZone Default => new TimeZone(TimeZoneInfo.Local);

        /// <summary>Offset from UTC in milliseconds at the given instant.</summary>
        public int GetOffset(long date)
        {
            return (int)_zone.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(date)).TotalMilliseconds;
        }
    }

    public class Calendar : Java.Lang.Object
    {
        /// <summary>
        /// Only TimeInMillis is kept, set once at creation; there are no calendar fields or set and
        /// add methods as in Java's Calendar.
        /// </summary>
        public static Calendar Instance => new Calendar();

        public long TimeInMillis { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Util.Concurrent
{
    /// <summary>
    /// Only the constants are here; Java's TimeUnit also converts and sleeps, as with toMillis and
    /// sleep.
    /// </summary>
    public enum TimeUnit
    {
        Nanoseconds,
        Microseconds,
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
