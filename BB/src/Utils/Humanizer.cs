/*
 * Text helpers for numbers and dates: English ordinal suffixes, a month, ordinal day and year
 * string built with invariant culture, and picking a singular or plural word by count.
 */
using System;
using System.Globalization;

namespace BB.Utils
{
    public static class Humanizer
    {
        public static string ToOrdinal(this int number, Func<int, string> toString = null)
        {
            string ordinalSuffix;

            int unitsDigit = number % 10;
            // The tens digit comes from decimal division and Floor. For 112, units is 2 and
            // Floor(11.2) = 11, 11 % 10 = 1, so the teens rule gives "112th"; 122 gives "122nd".
            int tensValue = (int) Math.Floor(number / 10m) % 10;

            if (tensValue == 1)
            {
                ordinalSuffix = "th";
            }
            else
            {
                switch (unitsDigit)
                {
                    case 1:
                        ordinalSuffix = "st";
                        break;
                    case 2:
                        ordinalSuffix = "nd";
                        break;
                    case 3:
                        ordinalSuffix = "rd";
                        break;
                    default:
                        ordinalSuffix = "th";
                        break;
                }
            }

            if (toString == null)
            {
                // Without a formatter the number is interpolated as is; toString lets the caller
                // format it, and only the suffix is appended.
                return $"{number}{ordinalSuffix}";
            }
            else
            {
                return toString(number) + ordinalSuffix;
            }
        }

        public static string ToShortMonthOrdinalDayYear(this DateTime date)
        {
            return date.ToString("MMM", CultureInfo.InvariantCulture) + " " + date.Day.ToOrdinal()
                   + ", " + date.ToString("yyyy", CultureInfo.InvariantCulture);
        }

        public static string ToQuantity(this int howMuch, string singular)
        {
            return ToQuantity(howMuch, singular, singular + "s");
        }

        public static string ToQuantity(this int howMuch, string singular, string plural)
        {
            // Returns only the word, not the count; 0 with "file" gives "files".
            return howMuch == 1 ? singular : plural;
        }
    }
}
