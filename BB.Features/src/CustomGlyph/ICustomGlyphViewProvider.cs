/*
 * Reports whether a keyword is supported and builds a content view from a glyph model.
 */
using BB.Assets;

namespace BB.Features.CustomGlyph
{
    public interface ICustomGlyphViewProvider
    {
        bool IsKeywordSupported(string keyword);
        IContentView Create(CustomGlyphModel model);
    }
}
