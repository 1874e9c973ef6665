/*
 * Wraps a TTF glyph map in the custom glyph mapping and exposes the font size of the wrapped map's
 * context.
 */
using BB.Features.CustomGlyph;
using Monosyne.Glyph;

namespace BB.Features.Chat
{
    public class CustomTtfGlyphMap: CustomGlyphMap
    {
        private readonly TtfGlyphMap _ttfGlyphMap;

        public CustomTtfGlyphMap(TtfGlyphMap ttfGlyphMap, IGlyphMapSymbolsMapper mapper)
          : base(ttfGlyphMap, mapper)
        {
            _ttfGlyphMap = ttfGlyphMap;
        }

        /// <summary>
        /// Both get and set go straight to the wrapped map's Context.Size, so setting it changes
        /// that shared context.
        /// </summary>
        public int Size
        {
            get { return _ttfGlyphMap.Context.Size; }
            set { _ttfGlyphMap.Context.Size = value; }
        }
    }
}
