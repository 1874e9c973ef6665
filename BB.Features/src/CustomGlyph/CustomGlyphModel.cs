/*
 * Holds a custom glyph's keyword and optional value and renders them back to tag form, and that
 * rendered form also defines equality and hashing.
 */
using Monosyne.Glyph;
using System;
using System.Text;

namespace BB.Features.CustomGlyph
{
    public class CustomGlyphModel : GlyphModelBase
    {
        public readonly string Keyword;
        public readonly string Value;

        public CustomGlyphModel(string keyword, string value = null) : base(1f)
        {
            if (string.IsNullOrEmpty(keyword))
                throw new ArgumentNullException(nameof(keyword));
            Keyword = keyword;
            Value = value;
        }

        public override bool Equals(object obj)
        {
            // Comparison is by rendered tag, so a null Value and an empty Value are equal, while
            // keyword case matters: [[Coin]] differs from [[coin]].
            return obj is CustomGlyphModel && ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            var output = new StringBuilder();
            output.Append("[[").Append(Keyword);
            if (!string.IsNullOrEmpty(Value))
                output.Append(':').Append(Value);
            output.Append("]]");
            return output.ToString();
        }
    }
}
