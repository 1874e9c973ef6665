/*
 * Formats integers for display by mode: plain, comma-separated through ToCommaSeparatedString, or
 * shortened with a K, M or B suffix. The int overloads widen to long and reuse the long versions.
 */
using System;
using System.Globalization;
using BB.MonosyneExt;

namespace BB.Utils
{
    public static class NumberConverter
    {
        public static string ToString(this int @this, TextModes mode)
        {
            return ((long) @this).ToString(mode);
        }

        public static string ToString(this long @this, TextModes mode)
        {
            switch (mode)
            {
                case TextModes.Default:
                    return @this.ToString();
                case TextModes.Short:
                    return ToShort(@this);
                case TextModes.Long:
                    return @this.ToCommaSeparatedString();
                default:
                    return @this.ToString();
            }
        }

        public static string ToShort(this int number)
        {
            return ToShort((long) number);
        }

        public static string ToShort(this long number)
        {
            // Negative numbers are below 1000 too, so they print in full.
            if (number < 1000L) return number.ToString();

            // E.g. 1999 gives "1.9K" and 2000 gives "2K"; each next suffix starts exactly at the
            // next power of one thousand.
            if (number < 1000000L)
                return TruncateNumber(number, 1000d, 1) + "K";

            if (number < 1000000000L)
                return TruncateNumber(number, 1000000d, 1) + "M";

            return TruncateNumber(number, 1000000000d, 1) + "B";
        }

        /// <summary>
        /// Below maxDigits digits the value is shown in full with format; from there on in
        /// thousands with shortcutFormat (e.g. 4, "#,0", "#.#K": 9,999 and 12.3K).
        /// </summary>
        public static string ToShortcutK(this double value, int maxDigits, string format, string shortcutFormat)
        {
            // The comparison uses the magnitude, so negatives switch to thousands too; a value of
            // exactly 10^maxDigits already uses the shortcut.
            return Math.Abs(value) < Math.Pow(10, maxDigits)
                ? value.ToString(format, CultureInfo.InvariantCulture)
                : (value / 1000d).ToString(shortcutFormat, CultureInfo.InvariantCulture);
        }

        private static string TruncateNumber(long number, double devider, int digits)
        {
            var factor = Math.Pow(10, digits);
            // Truncates instead of rounding to one decimal: 999999 / 1000 = 999.999, times 10
            // truncated to 9999, back to 999.9. Trimming "0" then "." after N1 turns "2.0" into
            // "2".
            return (Math.Truncate(factor * ((number / devider))) / factor).ToString("N1", CultureInfo.InvariantCulture)
                .TrimEnd('0').TrimEnd('.');
        }
    }
}
