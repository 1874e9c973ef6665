/*
 * Scans text for double-bracket tags such as [[coin:5]] and keeps those whose keyword passes the
 * caller's predicate. For each, it yields a CustomGlyphModel built from the keyword and optional
 * value, paired with the exact matched text so the caller can replace the tag in place.
 * Enumeration is lazy, so matching and predicate calls happen only while the result is iterated.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BB.Features.CustomGlyph
{
    public class CustomGlyphEnumerator
    {
        /// <summary>
        /// The keyword is lazy and at least one character long, so the model's empty-keyword check
        /// never fires; [[a:b:c]] gives keyword a and value b:c, and because dot skips newlines a
        /// tag cannot span lines.
        /// </summary>
        private static readonly Regex GlyphRegex = new Regex(@"\[\[(?<keyword>.+?)(:(?<value>.+?)?)?\]\]", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);

        private const string KeywordGroup = "keyword";
        private const string ValueGroup = "value";

        public IEnumerable<Tuple<CustomGlyphModel, string>> Enumerate(string text, Func<string, bool> predicate)
        {
            var regexMatches = GlyphRegex.Matches(text);
            foreach (Match match in regexMatches)
            {
                var tag = match.Groups[KeywordGroup].Value;
                if (!predicate(tag))
                    continue;
                
                Group g = match.Groups[ValueGroup];
                // A tag with no value or an empty one, as in [[coin]] or [[coin:]], leaves the
                // group unmatched and gives null.
                string val = g.Success ? g.Value : null;
                
                var model = new CustomGlyphModel(tag, val);
                yield return new Tuple<CustomGlyphModel, string>(model, match.Value);
            }
        }
    }
}
