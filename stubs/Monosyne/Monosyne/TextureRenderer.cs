// Stand-in for the Monosyne game engine: a renderer that shows (part of) a texture.
using Monosyne.Graphics;
using Monosyne.Renderers;

namespace Monosyne
{
    public class TextureRenderer
    {
        public Texture2D Texture { get; set; }

        /// <summary>The size the texture is shown at; zero means the texture's own size.</summary>
        public Size SourceDimension { get; set; }

        public Rectangle SourceFrame { get; set; }

        public Size Size { get; set; }

        public StretchMode StretchMode { get; set; }
    }
}
