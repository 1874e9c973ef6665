/*
 * Builds random identifier strings from a 60-character table holding the digits 1 to 9, the
 * capital letters except O, and all lowercase letters. GetBase60 draws from all 60 entries, while
 * GetBase34 draws only from the first 34, which are the digits and capitals. Both share one Random
 * instance.
 */
using System;
using System.Linq;
using System.Text;

namespace lornerex.App.Calc
{
    public static class bbRandomIDGenerator
    {
        private static readonly char[] _base62chars =
        "123456789ABCDEFGHIJKLMNPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz"
            .ToCharArray();

        private static readonly Random _random = new Random();

        public static string GetBase60(int length)
        {
            StringBuilder result = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                result.Append(_base62chars[_random.Next(60)]);
            }
            return result.ToString();
        }

        public static string GetBase34(int length)
        {
            StringBuilder result = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                result.Append(_base62chars[_random.Next(34)]);
            }
            return result.ToString();
        }

    }
}
