// Stand-in for the Monosyne game engine: glyph maps (fonts), glyph providers and text editing. No font is read; a glyph map answers what its subclass gives.
using System;
using System.Collections.Generic;
using Monosyne.Graphics;
using Monosyne.Input;
using Monosyne.Scene.V3.Widgets;

namespace Monosyne.Glyph
{
    public class Glyph
    {
        public Glyph(char id, Rectangle sourceRectangle, Vector2D offset, Size size, float advance, float kerning)
        {
            Id = id;
            SourceRectangle = sourceRectangle;
            Offset = offset;
            Width = size.Width;
            Height = size.Height;
            Advance = advance;
            Kerning = kerning;
        }


        public char Id { get; }

        public Rectangle SourceRectangle { get; }

        public Vector2D Offset { get; }

        public int Width { get; }

        public int Height { get; }

        public float Advance { get; }

        public float Kerning { get; }
    }


    /// <summary>A font: maps the characters of a text to glyphs.</summary>
    public abstract class AbstractGlyphMap : IDisposable
    {
        public event Action Changed;


        public abstract int LineHeight { get; }

        public abstract int BaseOffset { get; }

        public virtual int SubLayersCount => 1;

        public abstract Texture2D Texture { get; }


        /// <summary>The glyph of each character of the text; null where the map has none.</summary>
        public Glyph[] GetGlyphs(string text)
        {
            text = text ?? string.Empty;
            var glyphs = new Glyph[text.Length];
            var subGlyphs = new SubGlyph[text.Length, global::System.Math.Max(1, SubLayersCount)];
            GetGlyphsInternal(text, glyphs, subGlyphs);
            return glyphs;
        }


        /// <summary>Fills the arrays with the glyphs of the text; returns how many were found.</summary>
        public int GetGlyphs(string text, Glyph[] glyphs, SubGlyph[,] subGlyphs) => GetGlyphsInternal(text ?? string.Empty, glyphs, subGlyphs);


        public abstract int GetKerningValue(int first, int second);

        public void DoChange() => Changed?.Invoke();

        public void DisposeIfNotNull() => Dispose();


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected abstract int GetGlyphsInternal(string text, Glyph[] glyphs, SubGlyph[,] subGlyphs);


        protected virtual void Dispose(bool disposing)
        {
        }
    }


    /// <summary>A TrueType glyph map; no font file is read, so it has no glyphs.</summary>
    public class TtfGlyphMap : AbstractGlyphMap
    {
        public Renderers.TtfFontContext Context { get; } = new Renderers.TtfFontContext();

        public override int LineHeight => 0;

        public override int BaseOffset => 0;

        public override Texture2D Texture => null;

        public override int GetKerningValue(int first, int second) => 0;

        protected override int GetGlyphsInternal(string text, Glyph[] glyphs, SubGlyph[,] subGlyphs) => 0;
    }


    /// <summary>Lays out glyphs of a text.</summary>
    public abstract class BaseGlyphProvider
    {
        public string Text { get; set; }

        public AbstractGlyphMap GlyphMap { get; set; }
    }


    public class GlyphLineProvider : BaseGlyphProvider
    {
        /// <summary>The line laid out; the stand-in places no glyphs.</summary>
        public RenderGlyphLine GetRenderGlyphLine() => new RenderGlyphLine { RenderGlyphs = new RenderQuad[0], Scale = Vector2D.One };

        /// <summary>The glyphs of the line; the stand-in reads no font, so there are none.</summary>
        public GlyphLine GetGlyphLine() => new GlyphLine();
    }


    public class GlyphBlockProvider : BaseGlyphProvider
    {
        public GlyphBlockProvider(object markup, object justifier, RectangleF bounds, object creator)
        {
            Markup = markup;
            Justifier = justifier;
            Bounds = new Size((int) bounds.Width, (int) bounds.Height);
            Creator = creator;
        }


        public object Markup { get; }

        public object Justifier { get; }

        public object Creator { get; }

        public Size Bounds { get; set; }

        /// <summary>The text laid out in lines; the stand-in reads no font, so there are none.</summary>
        public Renderers.GlyphBlock GetGlyphBlock() => new Renderers.GlyphBlock();

        public RenderGlyphBlock GetRenderGlyphBlock() => new RenderGlyphBlock();

        public GlyphBlockProvider(object markup, object justifier, object creator, object tokenizer)
        {
            Markup = markup;
            Justifier = justifier;
            Creator = creator;
            Tokenizer = tokenizer;
        }


        public object Tokenizer { get; }
    }


    public struct LineMetrics
    {
        public int Ascender;

        public int Descender;
    }


    /// <summary>A laid-out line of glyphs (a class: renderers take it by reference and pass its fields on by ref).</summary>
    public class RenderGlyphLine
    {
        /// <summary>The quads of the line's glyphs.</summary>
        public RenderQuad[] RenderGlyphs;

        public LineMetrics Metrics;

        public RectangleF Bounds;

        public Vector2D Offset;

        public Vector2D Scale;

        public int Length => RenderGlyphs?.Length ?? 0;
    }


    /// <summary>Laid-out lines of a text block.</summary>
    public class RenderGlyphBlock
    {
        public RenderGlyphLine[] RenderGlyphLines { get; set; } = new RenderGlyphLine[0];

        public Texture2D Texture { get; set; }

        public Vector2D Scale { get; set; } = Vector2D.One;
    }


    public class TextLine
    {
        public string Text { get; set; }
    }


    public static class MarkUpCollection
    {
        public static readonly object[] DefaultMarkup = { new object(), new object() };
    }


    /// <summary>The caret of a text editor over a glyph provider.</summary>
    public abstract class AbstractVisualCursor<TGlyphProvider> where TGlyphProvider : BaseGlyphProvider
    {
        public TGlyphProvider GlyphProvider { get; set; }

        public int Position { get; set; }

        /// <summary>The text the cursor edits; its editor node sets it.</summary>
        public EditableText Text { get; set; }

        public void SetCursorPosition(int position)
        {
            Position = position;
        }

        /// <summary>Inserts the text at the cursor and moves the cursor past it.</summary>
        public void Insert(string text)
        {
            if (Text == null || string.IsNullOrEmpty(text))
            {
                return;
            }

            int position = System.Math.Max(0, System.Math.Min(Position, Text.Text.Length));
            Text.Text = Text.Text.Insert(position, text);
            Position = position + text.Length;
        }
    }


    public class VisualLineCursor : AbstractVisualCursor<GlyphLineProvider>
    {
    }


    public class VisualBlockCursor : AbstractVisualCursor<GlyphBlockProvider>
    {
        /// <summary>Moves to the line above; the stand-in lays out no glyph lines, so the cursor stays.</summary>
        public void PreviousLine()
        {
        }

        /// <summary>Moves to the line below; the stand-in lays out no glyph lines, so the cursor stays.</summary>
        public void NextLine()
        {
        }
    }


    /// <summary>The text a text editor edits.</summary>
    public class EditableText : Monosyne.Text.EditableTextLine
    {
        private string _text = string.Empty;


        public event Action<string> TextChanged;


        public int MaxLength { get; set; }


        public override string Text
        {
            get => _text;
            set => SetText(value);
        }


        public void SetText(string text)
        {
            text = text ?? string.Empty;
            if (MaxLength > 0 && text.Length > MaxLength)
            {
                text = text.Substring(0, MaxLength);
            }

            if (text == _text)
            {
                return;
            }

            _text = text;
            TextChanged?.Invoke(text);
        }
    }


    /// <summary>A widget that edits a text with a cursor; the soft keyboard is asked for and never shown.</summary>
    public abstract class AbstractTextEditorNode<TCursor, TGlyphProvider> : WidgetNode
        where TCursor : AbstractVisualCursor<TGlyphProvider>, new()
        where TGlyphProvider : BaseGlyphProvider
    {
        protected AbstractTextEditorNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
            TextCursor.Text = EditableText;
        }


        public EditableText EditableText { get; } = new EditableText();

        public TCursor TextCursor { get; } = new TCursor();

        public TCursor VisualCursor => TextCursor;

        public Scene.V3.AbstractTextRendererNode View { get; set; }

        public SoftInputType SoftInputType { get; set; }

        public ActionButtonType ActionButtonType { get; set; }

        public void ShowSoftInput()
        {
        }
    }


    public enum SoftInputType
    {
        Text,
        Email,
        Number,
        Search,
        Send
    }


    public enum ActionButtonType
    {
        Done,
        Send,
        Search,
        Next
    }
}
