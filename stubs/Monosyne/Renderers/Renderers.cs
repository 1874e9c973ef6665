// Stand-in for the Monosyne game engine: renderers of text, sprites and textures. They hold what is shown; nothing is drawn.
using System;
using System.Collections.Generic;
using Monosyne.Glyph;
using Monosyne.Graphics;
using Monosyne.Graphics.Batching;
using Monosyne.Sprite;

namespace Monosyne.Renderers
{
    /// <summary>Shows a text with a glyph map inside a size.</summary>
    public interface ITextRenderer
    {
        event Action<string> VisualTextChanged;

        string Text { get; set; }

        /// <summary>The text as shown (after formatting).</summary>
        string VisualText { get; }

        string Format { get; set; }

        string Watermark { get; set; }

        object Number { get; set; }

        AbstractGlyphMap GlyphMap { get; set; }

        Func<string, string> VisualTextProcessor { get; set; }

        Size Size { get; set; }

        RectangleF TextBounds { get; }

        HAlignment HorizontalAlignment { get; set; }

        VAlignment VerticalAlignment { get; set; }

        StretchMode StretchMode { get; set; }

        StretchDirection StretchDirection { get; set; }
    }


    public interface ITextLineRenderer : ITextRenderer
    {
        DecoratedText DecoratedText { get; }

        GlyphLineProvider GlyphLineProvider { get; }

        GlyphLineProvider RenderGlyphLineProvider { get; }

        /// <summary>Draws the laid-out lines; a decorator may wrap it.</summary>
        IRenderGlyphLineRenderer RenderGlyphLineRenderer { get; set; }
    }


    /// <summary>Draws a laid-out line of glyphs.</summary>
    public interface IRenderGlyphLineRenderer
    {
        void Render(in RenderGlyphLine renderGlyphLine, int offset, int count, int subLayersCount, ref Vector2D position,
            ref Vector2D origin, ref Matrix2D transform, ref Color color, IQuadBatch quadBatch);

        void Render(in RenderGlyphLine renderGlyphLine, int offset, int count, int subLayersCount, ref Vector2D position,
            Vector2D[] subLayerPositions, ref Vector2D origin, ref Matrix2D transform, ref Color color, Color[] subLayerColors, IQuadBatch quadBatch);
    }


    /// <summary>A text renderer: keeps the text and works out its bounds from the glyph map's line height.</summary>
    public class TextRenderer : ITextRenderer
    {
        private string _text = string.Empty;
        private object _number;


        public event Action<string> VisualTextChanged;


        public string Text
        {
            get => _text;
            set
            {
                _text = value ?? string.Empty;
                VisualTextChanged?.Invoke(_text);
            }
        }


        public object Number
        {
            get => _number;
            set
            {
                _number = value;
                Text = value?.ToString();
            }
        }


        public string VisualText => string.IsNullOrEmpty(Format) ? Text : string.Format(Format, Text);

        public string Format { get; set; }

        public string Watermark { get; set; }

        public AbstractGlyphMap GlyphMap { get; set; }

        public Func<string, string> VisualTextProcessor { get; set; }

        public Size Size { get; set; }

        public RectangleF TextBounds => new RectangleF(0, 0, VisualText.Length * (GlyphMap?.LineHeight ?? 0) / 2f, GlyphMap?.LineHeight ?? 0);

        public HAlignment HorizontalAlignment { get; set; }

        public VAlignment VerticalAlignment { get; set; }

        public StretchMode StretchMode { get; set; }

        public StretchDirection StretchDirection { get; set; }
    }


    /// <summary>The text as laid out, with the size of its font.</summary>
    public class DecoratedText
    {
        public DecoratedText(string text, float fontSize)
        {
            Text = text;
            FontSize = fontSize;
        }


        public string Text { get; }

        public float FontSize { get; }

        public override string ToString() => Text;
    }


    public class TextLineRenderer : TextRenderer, ITextLineRenderer
    {
        public DecoratedText DecoratedText => new DecoratedText(VisualText, GlyphMap?.LineHeight ?? 0);

        public GlyphLineProvider GlyphLineProvider { get; } = new GlyphLineProvider();

        public GlyphLineProvider RenderGlyphLineProvider => GlyphLineProvider;

        public IRenderGlyphLineRenderer RenderGlyphLineRenderer { get; set; }
    }


    public class TextBlockRenderer : TextRenderer
    {
        public GlyphBlockProvider GlyphBlockProvider { get; } = new GlyphBlockProvider(null, null, RectangleF.Empty, 0);

        public GlyphBlockProvider RenderGlyphBlockProvider => GlyphBlockProvider;

        public object MarkupCreator { get; set; }

        public Size FormatBounds { get; set; }
    }


    public class GlyphBlockLine
    {
        public Glyph.Glyph[] Glyphs { get; set; } = new Glyph.Glyph[0];

        public int Count => Glyphs.Length;
    }


    /// <summary>A text block laid out in lines of glyphs.</summary>
    public class GlyphBlock
    {
        public GlyphBlockLine[] GlyphsLines { get; set; } = new GlyphBlockLine[0];

        public SizeF Bounds { get; set; }
    }


    /// <summary>Shows one frame of a sprite sheet.</summary>
    public class AbstractSpriteRenderer
    {
        public SpriteFrameSheet SpriteFrameSheet { get; set; }

        public int Frame { get; set; }

        public Size Size { get; set; }

        public HAlignment HorizontalAlignment { get; set; }

        public VAlignment VerticalAlignment { get; set; }

        public StretchMode StretchMode { get; set; }

        public StretchDirection StretchDirection { get; set; }
    }


    public class NinePatchRenderer : AbstractSpriteRenderer
    {
    }


    /// <summary>Draws a scene into a texture; the texture is never made.</summary>
    public class RenderTargetRenderer
    {
        public event Action<Texture2D> TextureReady;

        public Size Size { get; set; }

        public RenderTargetRendererMode Mode { get; set; }

        public Rectangle CoordinateSystem { get; set; }

        public RectangleF CoordinateSystemF { get; set; }

        public Texture2D Texture { get; set; }

        public float HorizontalRadius { get; set; }

        public float VerticalRadius { get; set; }

        public Color Color { get; set; } = Color.White;

        public float AlphaMultiplier { get; set; } = 1f;

        public float HorizontalMultiplier { get; set; } = 1f;

        public float VerticalMultiplier { get; set; } = 1f;

        internal void RaiseTextureReady() => TextureReady?.Invoke(Texture);

        public bool Dirty { get; set; }

        public BlendState BlendState { get; set; }

        /// <summary>The texture the renderer draws into; the stand-in draws nothing into it.</summary>
        public Texture2D TargetTexture { get; set; } = new Texture2D(0, 0);
    }


    public static class Stretch
    {
        public static Vector2D CalculateScale(StretchMode mode, StretchDirection direction, in SizeF target, in SizeF source)
        {
            CalculateScale(mode, direction, target, source, out Vector2D result);
            return result;
        }


        public static Vector2D CalculateScale(StretchMode mode, StretchDirection direction, SizeF target, SizeF source)
        {
            CalculateScale(mode, direction, target, source, out Vector2D result);
            return result;
        }


        /// <summary>The scale that fits <paramref name="source"/> into <paramref name="target"/> by the mode, limited by the direction.</summary>
        public static void CalculateScale(StretchMode mode, StretchDirection direction, SizeF target, SizeF source, out Vector2D result)
        {
            float sx = source.Width == 0 ? 1 : target.Width / source.Width;
            float sy = source.Height == 0 ? 1 : target.Height / source.Height;
            switch (mode)
            {
                case StretchMode.None:
                    sx = sy = 1;
                    break;
                case StretchMode.Fill:
                    break;
                case StretchMode.UniformToFill:
                    sx = sy = MathF.Max(sx, sy);
                    break;
                default:
                    sx = sy = MathF.Min(sx, sy);
                    break;
            }

            if (direction == StretchDirection.UpOnly)
            {
                sx = MathF.Max(1, sx);
                sy = MathF.Max(1, sy);
            }
            else if (direction == StretchDirection.DownOnly)
            {
                sx = MathF.Min(1, sx);
                sy = MathF.Min(1, sy);
            }

            result = new Vector2D(sx, sy);
        }
    }


    public enum StretchMode
    {
        None,
        Fill,
        Uniform,
        UniformToFill,
        KeepAspectFitOutside,
        FitToScreen,
        Inside,
        UNIFORM,
        Stretch,
        FixedAllDirections,
        Contain,
        LongestSide,
        Shorthand,
        ScaleToInner,
        BestFit,
        WorldSpace,
        KeepAspectRatio,
        KeepInside,
        Independent,
        Cover,
        Fit,
        Max,
        Resize,
        Proportional,
        Strict,
        Complete,
        FitAndCenter,
        Centered,
        Inscribe,
        NoStretch,
        Shrink,
        FitOut,
        FitAll,
        FillRatio,
        FitInside,
        KeepAspect,
        FillInside,
        FitWidthLimited,
        ToFit,
        AspectFit,
        AdaptToHeight,
        ZoomToFill,
        Center,
        AutoFit,
        FitHeight,
        FitXY,
        Up,
        ScaleToFit,
        ZoomFromCenter,
        AspectFill,
        ScaleIn,
        Original,
        Outter,
        FitToHeight,
        UniformScale,
        Exact,
        AspectFilled,
        Normal,
        FitBest,
        Height,
        CenterOutside,
        AspectUniform,
        FitContain,
        FitShortSide,
        Outer,
        Keep,
        Scale,
        Classic,
        SameAspectAndFill,
        Morph,
        FitBoth,
        ScaleToFill,
        PreserveAspect,
        ShrinkToFit,
        LetterBox,
        FitInsideIgnoreAspect,
        AspectFitFromLeftTop,
        ScaleToFitInnerRect,
        FillAndIgnoreAspect,
        MinStretch,
        MaintainAspect,
        FitOutside,
        Iso,
        Loosely,
        ScaleToTarget,
        Best,
        ContentWidth
    }


    public enum StretchDirection
    {
        Both,
        UpOnly,
        DownOnly,
        BOTH,
        UpDown,
        BothWays,
        Down,
        Forward,
        TopLeft,
        StretchMore,
        Decrease,
        UniformToFit,
        Avr,
        Min,
        Horizontal,
        Up,
        BothAxes,
        Uniform,
        Out,
        UpOrDown,
        None,
        UpAndDown,
        Any,
        ByMin
    }


    public enum HAlignment
    {
        Left,
        Center,
        Right,
        NONE,
        CENTER
    }


    public enum VAlignment
    {
        Top,
        Center,
        Bottom,
        Middle,
        NONE,
        CENTER
    }


    public enum RenderTargetRendererMode
    {
        DrawOncePerFrame,
        ImmediateOnce,
        MultiFrame,
        Source,
        Release,
        PreserveAspectRatioBlend,
        OnDemand,
        PreservedContent,
        Static
    }
}


namespace Monosyne.Renderers
{
    /// <summary>The TrueType font a text node uses.</summary>
    public class TtfGlyphMapComponent
    {
        public string FontName { get; set; }

        public TtfFontContext Context { get; } = new TtfFontContext();
    }


    /// <summary>How a TrueType font is rasterized.</summary>
    public class TtfFontContext
    {
        public int Size { get; set; } = 16;
    }
}
