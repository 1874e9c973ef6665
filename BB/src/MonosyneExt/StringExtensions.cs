using System;
using System.Text.RegularExpressions;
using Monosyne;

namespace BB.MonosyneExt
{
    public static class StringExtensions
    {
        /// <summary>
        /// Matches only a bare \n with no \r before it, so existing \r\n pairs are not turned into
        /// \r\r\n.
        /// </summary>
        private static readonly Regex UnixLineBreak = new Regex(@"(?<!\r)\n");

        /// <summary>
        /// The String Format method applies the format mini-language to a string by using a format specification, 
        /// and inserts the formatted text in place of the placeholder in the original string. 
        /// The placeholder is also called a format specifier, which identifies where to insert the format specification in the string.
        /// In the format mini-language, the placeholder is described in terms of items in a brace-delimited list, e.g., {0}. 
        /// The format specification for that item is placed after the Argument Specifier, with each item separated with a colon (:). 
        /// For example, a format specifier of {0:D} introduces D, the single character format specifier, where {0:D} is the format specifier.
        /// Because of this, the '{' '}' characters in a default string will be mistaken for format specifiers.
        /// This method will escape those characters. 
        /// </summary>
        public static string EscapeFormattingBraces(this string str)
        {
            // Doubled braces are read back as literal braces, so "{0}" becomes "{{0}}" and
            // string.Format prints it as "{0}".
            return str.Replace("{", "{{").Replace("}", "}}");
        }

        /// <summary>
        /// Splits the given string into a sequence of substrings with a maximum length
        /// of <paramref name="charCount"/>.
        /// </summary>
        /// <param name="str">String to split into segments</param>
        /// <param name="charCount">Maximum length of an output string</param>
        /// <returns>Sequence of extracted substrings</returns>
        public static System.Collections.Generic.IEnumerable<string> SplitBy(this String str, int charCount)
        {
            var pos = 0;
            
            // The loop body runs at least once, so an empty string yields one empty segment.
            // charCount must be positive for pos to advance.
            do
            {
                // The last segment takes only what remains, e.g. "abcdefg" split by 3 gives "abc",
                // "def", "g".
                yield return str.Substring(pos, Math.Min(charCount, str.Length - pos));
                pos += charCount;
            } while (pos < str.Length);
        }

        /// <summary>
        /// Trims the string, and makes sure that all line breaks in called Windows style ("\r\n")
        /// </summary>
        public static String NormalizeMultiline(this String str)
        {
            // Trim runs first, so leading and trailing line breaks are dropped rather than
            // converted. A null input returns null.
            return str == null ? null : UnixLineBreak.Replace(str.Trim(), "\r\n");
        }
        
        /// <summary>
        /// Returns string with removed extension if there is any, 
        /// e.g. RemoveExtension("a/b/c.d") -> "a/b/c"
        /// </summary>
        public static String RemoveExtension(this String path)
        {
            // GetExtension includes the dot, so "a/b/c.d" gives ".d" and removing two characters
            // leaves "a/b/c". Paths without an extension come back unchanged.
            var extension = System.IO.Path.GetExtension(path);
            if (!String.IsNullOrEmpty(extension))
            {
                return path.Remove(path.Length - extension.Length);
            }

            return path;
        }

        /// <summary>
        ///   if string has more than max chars, cut to max chars and adds '...'
        /// </summary>
        /// <param name="str">source string</param>
        /// <param name="count">max string char</param>
        public static string CutAndAddDotsIfNeeded(this string str, int count)
        {
            // The dots are added on top of count, so "abcdef" with 4 gives "abcd...", which is 7
            // characters. A string of exactly count characters is kept as is.
            if (str.Length > count) str = str.Substring(0, count) + "...";

            return str;
        }
        
        /// <summary>
        /// If the length of the string is greater than `<paramref name="maxCharacterWithDots"/>` then cut the text to `<paramref name="maxCharacterWithDots"/> - 3` characters to leave space for three dots which are appended.
        /// </summary>
        /// <param name="str">String to trim</param>
        /// <param name="maxCharacterWithDots">Maximum length of an output string including three dots which appended in the end</param>
        /// <returns>Trimmed string. Ends on dots</returns>
        public static string TrimTextEllipsis(this string str, int maxCharacterWithDots)
        {
            // Strings of three characters or fewer are never shortened, because no text would fit
            // before the dots.
            if (str.Length <= maxCharacterWithDots || str.Length <= 3) return str;

            // The floor of 4 keeps at least one character before the dots, e.g. "abcdefgh" with 6
            // gives "abc...", and with 2 gives "a...".
            maxCharacterWithDots = Math.Max(4, maxCharacterWithDots);

            return str.Substring(0, maxCharacterWithDots - 3) + "...";
        }

        /// <summary>
        /// Returns enumerable of all indexes where string has ocurrences of substring
        /// </summary>
        /// <param name='input'>Search string</param>
        /// <param name='value'>Substring to search</param>
        /// <param name='comparisonType'>Type of comparing string</param>
        public static System.Collections.Generic.IEnumerable<int> AllIndexesOf(this String input, String value, StringComparison comparisonType = StringComparison.Ordinal)
        {
            // This is an iterator, so these checks run on the first enumeration, not when the
            // method is called.
            if (input == null) throw new ArgumentNullException("input");
            if (value == null) throw new ArgumentNullException("value");

            var index = 0;

            while (true)
            {
                index = input.IndexOf(value, index, comparisonType);
                if (index < 0) break;

                yield return index;

                // Skipping past the whole match makes the results non-overlapping: "aaaa" searched
                // for "aa" yields 0 and 2.
                index += Math.Max(1, value.Length);
                if (index > input.Length) break;
            }
        }

        /// <summary>
        /// Parses an ARGB hexadecimal value following an "x" prefix like "xFF00FF80", "0x00FFE0CC",
        /// or a string that contains only a decimal number like "12345".
        /// </summary>
        public static bool TryParseColor(this String valueStr, out Color value)
        {
            // On failure, value is left as a default Color.
            value = new Color();
            if (String.IsNullOrEmpty(valueStr)) return false;

            uint? parsedValue = null;

            // Everything after the first x is read as hex, so "xFF00FF80" and "0xFF00FF80" parse
            // the same way. Text after the x that is not hex returns false.
            var xIndex = valueStr.IndexOf("x", StringComparison.OrdinalIgnoreCase);
            if (xIndex >= 0)
            {
                if (UInt32.TryParse(valueStr.Substring(xIndex + 1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var hex))
                {
                    parsedValue = hex;
                }
            }
            else
            {
                if (UInt32.TryParse(valueStr, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var dec))
                {
                    parsedValue = dec;
                }
            }

            if (!parsedValue.HasValue) return false;

            // The bits are read as AARRGGBB: 0xFF00FF80 gives A=FF, R=00, G=FF, B=80. A six-digit
            // value such as xFF00FF leaves A at 0.
            var A = (byte) ((parsedValue.Value & 0xFF000000) >> 24);
            var R = (byte) ((parsedValue.Value & 0x00FF0000) >> 16);
            var G = (byte) ((parsedValue.Value & 0x0000FF00) >> 8);
            var B = (byte) ((parsedValue.Value & 0x000000FF));

            value = new Color(R, G, B, A);

            return true;
        }
    }
}
