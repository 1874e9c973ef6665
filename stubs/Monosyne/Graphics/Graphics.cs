// Stand-in for the Monosyne game engine: rendering support. Nothing is drawn; the objects only hold their settings.
using System;
using System.Collections.Generic;
using Monosyne.Graphics.Batching;
using Monosyne.Graphics.Effects;
using Monosyne.Graphics.States;

namespace Monosyne.Graphics
{
    public enum TextureFilter
    {
        Point,
        Linear,
        Anisotropic
    }


    public enum TextureAddressMode
    {
        Clamp,
        Wrap,
        Mirror
    }


    [Flags]
    public enum ClearPlane
    {
        None = 0,
        Color = 1,
        Depth = 2,
        Stencil = 4,
        All = Color | Depth | Stencil
    }


    public class Texture2D : IDisposable
    {
        public Texture2D(int width, int height)
        {
            Width = width;
            Height = height;
        }


        public int Width { get; }

        public int Height { get; }

        public void Dispose()
        {
        }

        public object Format { get; }

        public bool PremultipliedAlpha { get; }
    }


    public class SamplerDescription
    {
        public TextureAddressMode AddressModeU { get; set; }

        public TextureAddressMode AddressModeV { get; set; }

        public TextureFilter MinFilter { get; set; }

        public TextureFilter MagFilter { get; set; }

        public float MipLodBias { get; set; }
    }


    public class SamplerState
    {
        public SamplerState(SamplerDescription description)
        {
            Description = description;
        }


        public SamplerDescription Description { get; }
    }


    public class BlendState
    {
        public BlendState(string name)
        {
            Name = name;
        }


        public string Name { get; }
    }


    public class BlendStatesManager
    {
        public BlendState AlphaBlend { get; } = new BlendState(nameof(AlphaBlend));

        public BlendState NonPremultAlphaBlend { get; } = new BlendState(nameof(NonPremultAlphaBlend));

        public BlendState Additive { get; } = new BlendState(nameof(Additive));

        public BlendState Opaque { get; } = new BlendState(nameof(Opaque));
    }


    public class SamplerStatesManager
    {
        public SamplerState GetResource(ref SamplerDescription description) => new SamplerState(description);
    }


    public class RasterizerState
    {
        public RasterizerState(string name)
        {
            Name = name;
        }


        public string Name { get; }
    }


    public class RasterizerStatesManager
    {
        public RasterizerState ScissorDisableViewPortEnable { get; } = new RasterizerState(nameof(ScissorDisableViewPortEnable));

        public RasterizerState ScissorEnableViewPortEnable { get; } = new RasterizerState(nameof(ScissorEnableViewPortEnable));
    }


    public class EffectFactory
    {
        /// <summary>An effect implementing the shader interfaces of the mask; nothing is compiled.</summary>
        public Effect CreateEffect(int interfaceMask) => new MaskedEffect(interfaceMask);


        private sealed class MaskedEffect : Effect
        {
            private readonly int _interfaceMask;


            public MaskedEffect(int interfaceMask)
            {
                _interfaceMask = interfaceMask;
            }


            public override int? ImplementedInterfacesMask => _interfaceMask;
        }


        public Effect CreateEffect(long interfaceMask) => CreateEffect((int)interfaceMask);
    }


    public class TextureManager
    {
        /// <summary>A texture of the described size; its pixels are not made.</summary>
        public Texture2D GetResource(ref Primitives.TextureDescription description) => new Texture2D(description.Size.Width, description.Size.Height);
    }


    /// <summary>The render states a node applies to its subtree.</summary>
    public class RenderStates
    {
        public Effect Effect { get; set; }

        public BlendState BlendState { get; set; }

        public SamplerState SamplerState { get; set; }
    }


    /// <summary>The game's rendering services; they hold states and create nothing that draws.</summary>
    public class RenderSupport
    {
        public BlendStatesManager BlendStatesManager { get; } = new BlendStatesManager();

        public SamplerStatesManager SamplerStatesManager { get; } = new SamplerStatesManager();

        public RasterizerStatesManager RasterizerStatesManager { get; } = new RasterizerStatesManager();

        public EffectFactory EffectFactory { get; } = new EffectFactory();

        public TextureManager TextureManager { get; } = new TextureManager();

        public ProjectionState DefaultProjectionState { get; set; } = new ProjectionState(new ProjectionDescription(new RectangleF(0, 0, 1280, 720)));

        public RasterizerContext DefaultRasterizerContext { get; set; } = new RasterizerContext(new ViewPort(0, 0, 1280, 720));
    }


    public class FrameStatistic
    {
        public int DrawCallsCount { get; set; }
    }


    /// <summary>The device's drawing context; nothing is drawn and no pixels are read.</summary>
    public class DeviceContext
    {
        public FrameStatistic FrameStatistic { get; } = new FrameStatistic();


        public void Clear(ClearPlane planes, Color color)
        {
        }


        public void CopyToDataBlock(Texture2D texture, Rectangle source, byte[] dataBlock)
        {
        }
    }


    /// <summary>The graphics device; it is ready at once and raises DeviceReady when told it was restored.</summary>
    public class GraphicsDevice
    {
        public event Action DeviceReady;


        public DeviceContext ImmediateContext { get; } = new DeviceContext();

        public void RaiseDeviceReady() => DeviceReady?.Invoke();
    }


    /// <summary>What a frame is drawn with; drawing does nothing.</summary>
    public class RenderContext
    {
        public DeviceContext DeviceContext { get; } = new DeviceContext();

        public IQuadBatch QuadBatch { get; } = new QuadBatch();

        public MeshBatch MeshBatch { get; } = new MeshBatch();

        public BatchStateManager BatchStateManager { get; } = new BatchStateManager();
    }


    /// <summary>The render states in force, as a stack.</summary>
    public class BatchStateManager
    {
        private readonly Stack<RenderStates> _states = new Stack<RenderStates>();


        public void Begin() => _states.Clear();

        public void End() => _states.Clear();

        public void Flush()
        {
        }

        public RenderStates PeekStates() => _states.Count > 0 ? _states.Peek() : new RenderStates();

        public void PushStates(RenderStates states) => _states.Push(states);

        public void PopStates() => _states.Pop();
    }


    /// <summary>Collects meshes to draw; the stand-in drops them.</summary>
    public class MeshBatch
    {
        public void BeginBatch()
        {
        }


        public void BeginBatch(int primitiveType, Texture2D texture, int indexCount, int vertexCount)
        {
        }


        public void AddMesh<TVertex>(short[] indices, TVertex[] vertices, Vector2D position, Vector2D origin, Matrix2D transform, Color color)
        {
        }


        public void AddQuad(RectangleF rectangle, float u1, float v1, float u2, float v2, Vector2D origin, Matrix2D transform, Color color)
        {
        }
    }


    public struct RenderQuad
    {
        public float X1;
        public float Y1;
        public float X2;
        public float Y2;
    }


    public struct ViewPort
    {
        public ViewPort(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }


        public int Left { get; set; }

        public int Top { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public static ViewPort CreateViewPort(int left, int top, int width, int height) => new ViewPort(left, top, width, height);

        public static ViewPort CreateViewPort(int left, int top, int width, int height, ref RectangleF projection) => new ViewPort(left, top, width, height);
    }


    public struct SubGlyph
    {
        public static readonly SubGlyph EmptySubGlyph = default;

        public int Layer;
    }


    /// <summary>The game's audio services; no sound is played.</summary>
    public class AudioSupport
    {
        public Audio.VoiceManager VoiceManager { get; } = new Audio.VoiceManager();

        public Audio.VoiceManager SubmixVoiceManager { get; } = new Audio.VoiceManager();
    }
}


namespace Monosyne.Graphics.States
{
    public class ProjectionDescription
    {
        public ProjectionDescription(RectangleF planes)
        {
            Planes = planes;
        }


        public RectangleF Planes { get; set; }

        public static ProjectionDescription Orthogonal(RectangleF planes) => new ProjectionDescription(planes);
    }


    public class ProjectionState
    {
        public ProjectionState(ProjectionDescription description)
        {
            Description = description;
        }


        public ProjectionDescription Description { get; set; }
    }


    public class RasterizerContext
    {
        public RasterizerState RasterizerState { get; set; }


        public RasterizerContext(RasterizerState rasterizerState)
        {
            RasterizerState = rasterizerState;
        }


        public RasterizerContext(RasterizerState rasterizerState, ViewPort viewPort)
        {
            RasterizerState = rasterizerState;
            ViewPort = viewPort;
        }


        public RasterizerContext(ViewPort viewPort)
        {
            ViewPort = viewPort;
        }


        public ViewPort ViewPort { get; set; }
    }


    public enum ScreenOrientation
    {
        Portrait,
        LandscapeLeft,
        LandscapeRight
    }
}


namespace Monosyne.Graphics.Batching
{
    /// <summary>Collects quads and glyphs to draw; the stand-in drops them.</summary>
    public interface IQuadBatch
    {
        void BeginBatch();

        void BeginBatch(Texture2D texture, int count);

        void AddQuad(ref RectangleF quad, float u1, float v1, float u2, float v2, ref Vector2D origin, ref Matrix2D transform, ref Color color);

        void AddQuad(RectangleF rectangle, float u1, float v1, float u2, float v2, Vector2D origin, Matrix2D transform, Color color);

        void AddGlyphs(RenderQuad[] glyphs, int offset, int count, ref Vector2D position, ref Vector2D origin, ref Matrix2D transform, ref Color color);
    }


    internal class QuadBatch : IQuadBatch
    {
        public void BeginBatch()
        {
        }


        public void BeginBatch(Texture2D texture, int count)
        {
        }


        public void AddQuad(ref RectangleF quad, float u1, float v1, float u2, float v2, ref Vector2D origin, ref Matrix2D transform, ref Color color)
        {
        }


        public void AddQuad(RectangleF rectangle, float u1, float v1, float u2, float v2, Vector2D origin, Matrix2D transform, Color color)
        {
        }


        public void AddGlyphs(RenderQuad[] glyphs, int offset, int count, ref Vector2D position, ref Vector2D origin, ref Matrix2D transform, ref Color color)
        {
        }
    }
}
