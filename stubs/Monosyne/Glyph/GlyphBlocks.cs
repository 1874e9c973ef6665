// Stand-in for the Monosyne game engine: the parts a glyph block provider is built from (justifier, block creator, tokenizers), the render block provider over it, and a laid-out glyph line. No text is laid out.
namespace Monosyne.Glyph
{
    public class GlyphBlockJustifier
    {
    }


    public class GlyphBlockCreator
    {
    }


    public static class TokenizerCollection
    {
        public static readonly object[] DefaultTokenizer = { new object() };
    }


    /// <summary>The render lines of a glyph block provider's text.</summary>
    public class RenderGlyphBlockProvider
    {
        private readonly GlyphBlockProvider _glyphBlockProvider;

        public RenderGlyphBlockProvider(GlyphBlockProvider glyphBlockProvider)
        {
            _glyphBlockProvider = glyphBlockProvider;
        }


        public RenderGlyphBlock GetRenderGlyphBlock() => _glyphBlockProvider.GetRenderGlyphBlock();
    }


    /// <summary>The glyphs of a laid-out line.</summary>
    public class GlyphLine
    {
        public Glyph[] Glyphs { get; set; } = new Glyph[0];

        public int Count => Glyphs.Length;
    }
}
