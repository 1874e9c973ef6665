// Stand-in for the Monosyne game engine: scene nodes that show text, sprites, textures and sound. They keep their renderers and models; nothing is drawn or played.
using System;
using Monosyne.Audio;
using Monosyne.AudioPlayers;
using Monosyne.Content;

using Monosyne.Glyph;
using Monosyne.Graphics;
using Monosyne.Graphics.Effects;
using Monosyne.Models;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Sprite;
using Monosyne.Video;
using ColorOptions = Monosyne.Scene.V3.Widgets.ColorOptions;

namespace Monosyne.Scene.V3
{
    /// <summary>A node that shows a text.</summary>
    public abstract class AbstractTextRendererNode : ContainerNode
    {
        protected AbstractTextRendererNode(Game game, ITextRenderer textRenderer, int sortingLayer = 0) : base(game, sortingLayer)
        {
            TextRenderer = textRenderer;
        }


        public ITextRenderer TextRenderer { get; }

        public ColorModel WatermarkColor { get; } = new ColorModel { Color = Color.Gray };

        public SubLayersModel SubLayersModel { get; } = new SubLayersModel();

        /// <summary>The renderer as a one-line renderer, or null when it draws several lines.</summary>
        public ITextLineRenderer TextLineRenderer => TextRenderer as ITextLineRenderer;
    }


    /// <summary>A one-line text.</summary>
    public class TextRendererNode : AbstractTextRendererNode
    {
        public TextRendererNode(Game game, ITextLineRenderer textLineRenderer = null, int sortingLayer = 0)
            : base(game, textLineRenderer ?? new TextLineRenderer(), sortingLayer)
        {
        }


        public new ITextLineRenderer TextLineRenderer => (ITextLineRenderer) TextRenderer;
    }


    /// <summary>A text block of several lines.</summary>
    public class TextBlockRendererNode : AbstractTextRendererNode
    {
        public TextBlockRendererNode(Game game, int sortingLayer = 0) : base(game, new TextBlockRenderer(), sortingLayer)
        {
        }


        public TextBlockRenderer TextBlockRenderer => (TextBlockRenderer) TextRenderer;
    }


    public class BitmapTextNode : TextRendererNode
    {
        public BitmapTextNode(Game game, int sortingLayer = 0) : base(game, null, sortingLayer)
        {
        }


        public string FontName { get; set; }
    }


    public class BitmapTextNode2 : TextRendererNode
    {
        public BitmapTextNode2(Game game, int sortingLayer = 0) : base(game, null, sortingLayer)
        {
        }


        public string FontName { get; set; }
    }


    public class MultilineBitmapTextNode : TextBlockRendererNode
    {
        public MultilineBitmapTextNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public string FontName { get; set; }
    }


    public class LayeredTextRendererNode : TextRendererNode
    {
        public LayeredTextRendererNode(Game game, int sortingLayer = 0) : base(game, null, sortingLayer)
        {
        }
    }


    public class LayeredTextBlockRendererNode : TextBlockRendererNode
    {
        public LayeredTextBlockRendererNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    public class TtfTextNode : LayeredTextRendererNode
    {
        public TtfTextNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public TtfGlyphMapComponent TtfGlyphMapComponent { get; } = new TtfGlyphMapComponent();
    }


    public class TtfTextNode2 : LayeredTextRendererNode
    {
        public TtfTextNode2(Game game, IContentManager contentManager = null) : base(game)
        {
            ContentManager = contentManager;
        }


        public TtfGlyphMapComponent TtfGlyphMapComponent { get; } = new TtfGlyphMapComponent();


        public IContentManager ContentManager { get; }
    }


    public class MultilineTtfTextNode : LayeredTextBlockRendererNode
    {
        public MultilineTtfTextNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public TtfGlyphMapComponent TtfGlyphMapComponent { get; } = new TtfGlyphMapComponent();
    }


    public class MultilineTtfTextNode2 : LayeredTextBlockRendererNode
    {
        public MultilineTtfTextNode2(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public TtfGlyphMapComponent TtfGlyphMapComponent { get; } = new TtfGlyphMapComponent();
    }


    public class SoundPlayerNode : ContainerNode
    {
        public SoundPlayerNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public AbstractPlayer Player { get; set; } = new AbstractPlayer();

        public SoundModel SoundModel { get; } = new SoundModel();

        public void Play() => Player?.Play();

        public void Stop() => Player?.Stop();
    }


    /// <summary>A node that plays a named sound from its content manager (silently).</summary>
    public class SoundNode : SoundPlayerNode
    {
        public SoundNode(Game game, IContentManager contentManager, ComponentLifeMode lifeMode = ComponentLifeMode.Default) : base(game)
        {
            ContentManager = contentManager;
            LifeMode = lifeMode;
        }


        public IContentManager ContentManager { get; }

        public ComponentLifeMode LifeMode { get; }

        public string SoundName { get; set; }

        public AbstractPlayer SoundPlayer
        {
            get => Player;
            set => Player = value;
        }
    }


    public class ColorCorrectionModel : AbstractModel
    {
        public ColorF ColorOffset { get; set; }

        public float Saturation { get; set; } = 1f;
    }


    /// <summary>A node whose subtree is drawn with its render states.</summary>
    public class RenderStatesNode : ContainerNode
    {
        public RenderStatesNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public Monosyne.Graphics.RenderStates RenderStates { get; set; } = new Monosyne.Graphics.RenderStates();

    }


    public class ColorCorrectionNode : RenderStatesNode
    {
        public ColorCorrectionNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public ColorCorrectionNode(Game game, ColorOptions colorOptions) : base(game)
        {
            ColorOptions = colorOptions;
        }


        public ColorOptions ColorOptions { get; }


        public ColorCorrectionModel ColorCorrectionModel { get; set; } = new ColorCorrectionModel();
    }


    public class RasterizerModel : AbstractModel
    {
        public Rectangle Scissor { get; set; }

        public bool ScissorEnable { get; set; }
    }


    /// <summary>A node that clips its subtree to a scissor rectangle.</summary>
    public class RasterizerNode : RenderStatesNode
    {
        public RasterizerNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public RasterizerModel RasterizerModel { get; set; } = new RasterizerModel();
    }


    /// <summary>A node that draws its subtree into a texture.</summary>
    public class RenderTargetNode : RenderStatesNode
    {
        public RenderTargetNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public RenderTargetRenderer Renderer { get; set; } = new RenderTargetRenderer();

        /// <summary>Asks for the texture to be drawn again; nothing is drawn here.</summary>
        public void Invalidate()
        {
        }
    }


    public class SpriteRendererNode : ContainerNode
    {
        public SpriteRendererNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public AbstractSpriteRenderer SpriteRenderer { get; protected set; } = new AbstractSpriteRenderer();
    }


    public class SpriteNode : SpriteRendererNode
    {
        public SpriteNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public AbstractSpriteRenderer NormalSpriteRenderer => SpriteRenderer;
    }


    public class NinePatchNode : SpriteRendererNode
    {
        public NinePatchNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
            SpriteRenderer = new NinePatchRenderer();
        }


        public NinePatchRenderer NinePatchRenderer => (NinePatchRenderer) SpriteRenderer;
    }


    /// <summary>A sprite node that shows a sprite sheet it refers to.</summary>
    public class SpriteReferenceNode : SpriteNode
    {
        public SpriteReferenceNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public SpriteFrameSheet SpriteFrameSheetReference { get; set; }

        public new AbstractSpriteRenderer NormalSpriteRenderer
        {
            get => SpriteRenderer;
            set => SpriteRenderer = value;
        }
    }


    public class TextureRendererNode : ContainerNode
    {
        public TextureRendererNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public TextureRenderer TextureRenderer { get; set; } = new TextureRenderer();
    }


    public class TextureNode : TextureRendererNode
    {
        public TextureNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    public class MaskModel : AbstractModel
    {
        public Vector2D Scale { get; set; } = Vector2D.One;
    }


    public class MaskTextureNode : TextureRendererNode
    {
        public MaskTextureNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public MaskModel MaskModel { get; } = new MaskModel();
    }


    /// <summary>A node that passes its children's additions and removals to <see cref="OnChildAdded"/> and <see cref="OnChildRemoved"/>.</summary>
    public class ReferenceModelNode : ContainerNode
    {
        public ReferenceModelNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    /// <summary>The vertex-colour effect.</summary>
    public class VertexColor : Effect
    {
        public const int InterfaceMask = 1;


        public VertexColor(RenderSupport renderSupport)
        {
            RenderSupport = renderSupport;
        }


        public RenderSupport RenderSupport { get; }

        public TextureFunction TextureFunction { get; set; }
    }


    public enum TextureFunction
    {
        Modulate,
        Add,
        Replace
    }


    /// <summary>A node that streams a video into a texture; no video is decoded.</summary>
    public class VideoBufferedStreamingNode : TextureRendererNode
    {
        public VideoBufferedStreamingNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public event Action<bool> BufferingChanged;

        public event Action<Exception> ExceptionOccured;

        public event Action LastFrameReached;


        public VideoDescription VideoDescription { get; set; }

        public AbstractVideoFrame VideoFrame { get; set; }

        public VideoStreamBuffer BufferedStream { get; } = new VideoStreamBuffer();

        public bool IsDecoderInitialized { get; private set; }

        public bool IsBuffering { get; private set; }

        public float Volume { get; set; } = 1f;

        public bool Paused { get; set; }
    }


    /// <summary>The stream a video node plays from; it can be pointed at another stream (or none).</summary>
    public class VideoStreamBuffer
    {
        public System.IO.Stream Source { get; private set; }

        public void ReAssign(System.IO.Stream source) => Source = source;
    }
}
