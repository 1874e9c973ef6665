/*
 * Wraps another glyph map and passes through its texture, metrics and kerning, but swaps each
 * character the mapper recognizes for a blank glyph sized to the wrapped font. That size comes
 * from the wrapped map's '$' glyph. It is computed at construction and again whenever the wrapped
 * map changes, after which this map raises its own change.
 */
using BB.Features.Utils;
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Graphics;
using System.Linq;

#pragma warning disable CS0067

namespace BB.Features.CustomGlyph
{
    public class CustomGlyphMap : AbstractGlyphMap
    {
        private const string ReferenceGlyph = "$";

        private readonly AbstractGlyphMap _glyphMap;
        private readonly IGlyphMapSymbolsMapper _mapper;

        private Point _referenceOffset;

        private int _referenceSize;

        public CustomGlyphMap(AbstractGlyphMap glyphMap, IGlyphMapSymbolsMapper mapper)
        {
            _glyphMap = glyphMap;
            _mapper = mapper;

            _glyphMap.Changed += OnChanged;

            UpdateReferenceValues();
        }

        public override Texture2D Texture => _glyphMap.Texture;

        public override int LineHeight => _glyphMap.LineHeight;

        public override int BaseOffset => _glyphMap.BaseOffset;

        public override int SubLayersCount => _glyphMap.SubLayersCount;

        public override int GetKerningValue(int first, int second)
        {
            return _glyphMap.GetKerningValue(first, second);
        }

        protected override int GetGlyphsInternal(string text, Glyph[] outGlyphs, SubGlyph[,] outSubGlyphs)
        {
            // The wrapped map fills both arrays first; the loop assumes one glyph slot per
            // character of text and overwrites only the mapped ones.
            var result = _glyphMap.GetGlyphs(text, outGlyphs, outSubGlyphs);
            for (int i = 0; i < text.Length; i++)
            {
                char glyphChar = text[i];
                if (_mapper.TryGetModel(glyphChar, out var customModel))
                {
                    // Height is the reference size and width scales by the model ratio, truncated:
                    // reference 32 and ratio 1.5 give a 48x32 glyph.
                    var size = new Size((int)(_referenceSize * customModel.Ratio), _referenceSize);
                    outGlyphs[i] = new Glyph(glyphChar, Rectangle.Empty, _referenceOffset,size, 0f, 0f);
                    // Every sub-layer slot of a replaced character is emptied, so none of the
                    // underlying character's layer data remains.
                    for (int l = 0; l < _glyphMap.SubLayersCount; l++)
                        outSubGlyphs[l, i] = SubGlyph.EmptySubGlyph;
                }
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal detaches this map from the wrapped map's Changed event.
            if (disposing)
                _glyphMap.Changed -= OnChanged;
            base.Dispose(disposing);
        }

        private void OnChanged()
        {
            UpdateReferenceValues();
            DoChange();
        }

        private void UpdateReferenceValues()
        {
            var referenceGlyph = _glyphMap.GetGlyphs(ReferenceGlyph).FirstOrDefault();
            _referenceOffset = referenceGlyph?.Offset ?? Point.Zero;
            // With LineHeight 40 and a '$' offset Y of 8 the size is 32; if the map yields no '$'
            // glyph, the offset is zero and the size is the full line height.
            _referenceSize = _glyphMap.LineHeight - _referenceOffset.Y;
        }
    }
}
