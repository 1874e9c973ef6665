using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BB.MonosyneExt
{
    /// <summary>
    /// Small helpers the game calls with extension syntax on plain .NET values: disposing,
    /// weak references, unix times, sizes and number formatting.
    /// </summary>
    public static partial class TypeExtensions
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static void DisposeIfNotNull<T>(this T disposable) where T : IDisposable
        {
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>
        /// Disposes every item of a copy of the sequence, so items may leave the source meanwhile; a null sequence (a
        /// controller stopped before it subscribed, e.g. TeamsEventsController) holds nothing to dispose.
        /// </summary>
        public static void DisposeAll<T>(this IEnumerable<T> disposables) where T : IDisposable
        {
            foreach (var disposable in disposables?.ToList() ?? new List<T>())
                disposable.DisposeIfNotNull();
        }

        /// <summary>
        /// The target, or an exception once it has been collected.
        /// </summary>
        public static T GetUnsafe<T>(this WeakReference<T> reference) where T : class
        {
            if (reference.TryGetTarget(out var target))
                return target;
            throw new InvalidOperationException("Target of the weak reference is collected: " + typeof(T).Name);
        }

        public static T GetValueOrDefault<T>(this WeakReference<T> reference, T defaultValue) where T : class
        {
            return reference.TryGetTarget(out var target) ? target : defaultValue;
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC as a UTC time.
        /// </summary>
        public static DateTime ToDateTime(this long unixSeconds)
        {
            return UnixEpoch.AddSeconds(unixSeconds);
        }

        public static DateTime MillisecondsToDateTime(this long unixMilliseconds)
        {
            return UnixEpoch.AddMilliseconds(unixMilliseconds);
        }

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC; a local time is converted to UTC first.
        /// </summary>
        public static long ToUnixTime(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// Whole milliseconds since 1970-01-01 UTC; a local time is converted to UTC first.
        /// </summary>
        public static long ToUnixMillisecondsTime(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
        }

        /// <summary>
        /// The member-since date of the inventory's profile tab, as in "Mar 3, 2021".
        /// </summary>
        public static string ToShortMonthDayYear(this DateTime date)
        {
            return date.ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The UTC time that lies the given span after 1970-01-01 UTC.
        /// </summary>
        public static DateTime FromUnixTime(this TimeSpan sinceUnixEpoch)
        {
            return UnixEpoch.Add(sinceUnixEpoch);
        }

        public static double BytesToMb(this long bytes)
        {
            return bytes / (1024.0 * 1024.0);
        }

        /// <summary>
        /// Groups of three digits separated by commas, e.g. 1234567 gives "1,234,567".
        /// </summary>
        public static string ToCommaSeparatedString(this long value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static int Clamp(this int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// A whole number held in a double (BB.Bingo's team summary rounds its trophies with Math.Round).
        /// </summary>
        public static string ToCommaSeparatedString(this double value) => ((long) value).ToCommaSeparatedString();

        public static string ToCommaSeparatedString(this int value)
        {
            return ((long)value).ToCommaSeparatedString();
        }

        /// <summary>
        /// Below maxDigits digits the value is shown in full with format, from there on shortened
        /// as BB.Utils.NumberConverter.ToShort does (e.g. 4, "#,0": 1,234 and 12.3K).
        /// </summary>
        /// <summary>The value always shortened (the big win wheel's wedges): 1234 gives 1.2K.</summary>
        public static string ToShortenedString(this long value) => BB.Utils.NumberConverter.ToShort(value);

        public static string ToShortenedString(this long value, int maxDigits, string format)
        {
            return Math.Abs(value) < Math.Pow(10, maxDigits)
                ? value.ToString(format, CultureInfo.InvariantCulture)
                : BB.Utils.NumberConverter.ToShort(value);
        }

        /// <summary>The value rounded to a whole number, then grouped like ToCommaSeparatedString: 1234.6 gives "1,235".</summary>
        public static string ToRoundCommaSeparatedString(this float value)
        {
            return ((long)System.Math.Round(value, System.MidpointRounding.AwayFromZero)).ToCommaSeparatedString();
        }

        /// <summary>
        /// A server time (seconds since 1970-01-01 UTC) on the local clock: the server's now that came
        /// with it counts as the local Time.Now.
        /// </summary>
        public static DateTime ToServerAdjustedDateTime(this long unixSeconds, DateTime serverNow)
        {
            return unixSeconds.ToDateTime() + (Time.Now - serverNow);
        }

        public static DateTime ToServerAdjustedDateTime(this long unixSeconds, long serverTimestamp)
        {
            return unixSeconds.ToServerAdjustedDateTime(serverTimestamp.ToDateTime());
        }
    }
}
