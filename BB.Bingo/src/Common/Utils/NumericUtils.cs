/*
 * Picks an English ordinal suffix, giving st, nd and rd for last digits 1 to 3 and th otherwise,
 * including 11 to 13.
 */
namespace BB.Bingo.Common.Utils
{
    public static class NumericUtils
    {
        public static readonly string[] NumbersSuffixes = new[] { "st", "nd", "rd", "th" };

        public static string GetNumberSuffix(this int number)
        {
            var suffixIndex = (number + 90) % 100;
            // For 22: (22+90)%100 = 12, then (12-10)%10-1 = 1, giving nd. For 12: 2, then
            // (2-10)%10-1 = -9, out of range, giving th.
            suffixIndex = (suffixIndex - 10) % 10 - 1;

            if (suffixIndex < 0 || suffixIndex > NumbersSuffixes.Length - 1)
                suffixIndex = NumbersSuffixes.Length - 1;

            return NumbersSuffixes[suffixIndex];
        }
    }
}
