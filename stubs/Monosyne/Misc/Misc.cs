// Stand-in for the Monosyne game engine: small types of the engine's lesser namespaces (attributes, exceptions, compression, primitives, video players).
using System;
using System.IO;
using Monosyne.Graphics;
using Monosyne.Models;
using Monosyne.Scene.V3;

namespace Monosyne.Exceptions
{
    public class MonosyneOperationFailedException : Exception
    {
        public MonosyneOperationFailedException(string message) : base(message)
        {
        }
    }
}


namespace Monosyne.Bmf
{
    /// <summary>Names the document (scene file and object) a generated view is made from.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class UsesDocumentAttribute : Attribute
    {
        public UsesDocumentAttribute(string path, string objectName = null)
        {
            Path = path;
            ObjectName = objectName;
        }


        public string Path { get; }

        public string ObjectName { get; }
    }
}


namespace Monosyne.Project
{
    [AttributeUsage(AttributeTargets.Class)]
    public class WithInterfacesAttribute : Attribute
    {
    }
}


namespace Monosyne.Utils.System.Extensions
{
    public enum ControllerGroup
    {
        Default,
        HighLevelGameplay
    }


    [AttributeUsage(AttributeTargets.Class)]
    public class ControllerGroupAttribute : Attribute
    {
        public ControllerGroupAttribute(ControllerGroup group)
        {
            Group = group;
        }


        public ControllerGroup Group { get; }
    }
}


namespace Monosyne.Text
{
    public class EditableTextLine
    {
        public virtual string Text { get; set; }
    }
}


namespace Monosyne.Zlib
{
    public enum CompressionLevel
    {
        Default,
        Level5
    }


    public enum WindowBits
    {
        Default,
        NoHeader,
        GZip
    }


    /// <summary>A deflate stream over System.IO.Compression (GZip or raw deflate).</summary>
    public class DeflateStream : Stream
    {
        private readonly Stream _stream;


        public DeflateStream(Stream stream, CompressionLevel level, WindowBits windowBits, bool leaveOpen)
        {
            _stream = windowBits == WindowBits.GZip
                ? new global::System.IO.Compression.GZipStream(stream, global::System.IO.Compression.CompressionLevel.Optimal, leaveOpen)
                : new global::System.IO.Compression.DeflateStream(stream, global::System.IO.Compression.CompressionLevel.Optimal, leaveOpen);
        }


        public override bool CanRead => _stream.CanRead;

        public override bool CanSeek => false;

        public override bool CanWrite => _stream.CanWrite;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Flush() => _stream.Flush();

        public override int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}


namespace Monosyne.Graphics.Primitives
{
    /// <summary>Geometry of a primitive (vertices and indices); nothing is drawn.</summary>
    public abstract class PrimitiveRender<TVertex>
    {
        public TVertex[] Vertices { get; protected set; } = new TVertex[0];

        public short[] Indices { get; protected set; } = new short[0];

        public int PrimitiveType { get; protected set; }
    }


    /// <summary>Draws coloured primitives into a mesh batch.</summary>
    public class ColorPrimitiveRender<TPrimitive> : PrimitiveRender<Color> where TPrimitive : PrimitiveRender<Color>
    {
        public void Render(MeshBatch meshBatch, TPrimitive primitive, ref Vector2D position, ref Vector2D origin, ref Matrix2D transform, ref Color color)
        {
            meshBatch.AddMesh(primitive.Indices, primitive.Vertices, position, origin, transform, color);
        }
    }


    public class FilledRectangle : PrimitiveRender<Vector2D>
    {
        public FilledRectangle(int width, int height)
        {
            Vertices = new[] { new Vector2D(0, 0), new Vector2D(width, 0), new Vector2D(width, height), new Vector2D(0, height) };
            Indices = new short[] { 0, 1, 2, 0, 2, 3 };
        }

        public FilledRectangle(float width, float height) : this((int)width, (int)height)
        {
        }

        public void SetSize(float width, float height) =>
            Vertices = new[] { new Vector2D(0, 0), new Vector2D(width, 0), new Vector2D(width, height), new Vector2D(0, height) };
    }


    /// <summary>A rectangle with a colour gradient at an angle.</summary>
    public class ColorRectangle : PrimitiveRender<Color>
    {
        public ColorRectangle(int width, int height, Color from, Color to, float angle)
        {
            Width = width;
            Height = height;
            SetGradient(from, to, angle);
        }


        public int Width { get; private set; }

        public int Height { get; private set; }

        public Color From { get; private set; }

        public Color To { get; private set; }

        public float Angle { get; private set; }


        public void SetGradient(Color from, Color to, float angle)
        {
            From = from;
            To = to;
            Angle = angle;
        }


        public void SetGradient(float width, float height, Color from, Color to, float angle)
        {
            Width = (int) width;
            Height = (int) height;
            SetGradient(from, to, angle);
        }
    }


    public class PrimitiveRendererNode<TPrimitive, TRender> : ContainerNode
    {
        public PrimitiveRendererNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public TPrimitive Primitive { get; set; }

        public new TransformModel TransformModel
        {
            get => base.TransformModel;
            set => base.TransformModel = value;
        }
    }


    public class TextureDescription
    {
        public Size Size { get; set; }

        public bool Premultiplied { get; set; }

        public Color Color { get; set; }
    }


    public class VideoFrame : Monosyne.Video.AbstractVideoFrame
    {
        public long FrameNumber { get; set; }
    }
}


namespace Monosyne.Tools.Extensions
{
    public enum VideoSourceProtocol
    {
        LocalMedia,
        Http
    }


    public enum VideoPlayerError
    {
        Unknown,
        SourceNotFound,
        DecoderFailed
    }


    public class VideoDataSourceDescription
    {
        public VideoDataSourceDescription(string url, VideoSourceProtocol protocol)
        {
            Url = url;
            Protocol = protocol;
        }


        public string Url { get; }

        public VideoSourceProtocol Protocol { get; }
    }


    /// <summary>A video player; with no decoder it fails every media it is asked to play.</summary>
    public interface IVideoPlayer
    {
        event Action<VideoPlayerError> MediaFailed;

        event Action FrameAvailable;

        event Action MediaEnded;

        long PlaybackPosition { get; set; }

        Size FrameBounds { get; set; }

        float Volume { get; set; }

        void Play();

        void Pause();
    }


    public class VideoPlayer : IVideoPlayer
    {
        public event Action<VideoPlayerError> MediaFailed;

        public event Action FrameAvailable;

        public event Action MediaEnded;

        public long PlaybackPosition { get; set; }

        public Size FrameBounds { get; set; }

        public float Volume { get; set; } = 1f;

        public void Play() => MediaFailed?.Invoke(VideoPlayerError.DecoderFailed);

        public void Pause()
        {
        }
    }


    public class VideoPlayerComponent
    {
        public IVideoPlayer Player { get; } = new VideoPlayer();

        public VideoDataSourceDescription SourceDescription { get; set; }
    }


    public class VideoPlayerNode : ContainerNode
    {
        public VideoPlayerNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public VideoPlayerComponent PlayerComponent { get; } = new VideoPlayerComponent();

        public Graphics.Primitives.VideoFrame VideoFrame { get; } = new Graphics.Primitives.VideoFrame();
    }
}


namespace Monosyne.Fsm
{
    public static class BaseStateExtension
    {
        /// <summary>Sends the named event to the state machine.</summary>
        public static void SendEvent(StateMachine stateMachine, string eventName) => stateMachine.SendEvent(eventName);
    }
}


namespace Monosyne
{
    public static class Preconditions2
    {
    }


    /// <summary>A node aligned to the screen edges by its horizontal and vertical alignment, with padding.</summary>
    public class ScreenAlignmentNode : ContainerNode
    {
        public static Rectangle DefaultPadding = Rectangle.Empty;


        public ScreenAlignmentNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public Renderers.HAlignment HAlignment { get; set; }

        public Renderers.VAlignment VAlignment { get; set; }

        public bool IgnoreDefaultPadding { get; set; }

        public Rectangle Padding { get; set; }
    }
}


namespace Monosyne.Scene.Common
{
    public static class BinaryFunctions
    {
    }
}


namespace Monosyne.Scene.V3
{
    /// <summary>A particle system; no particles are emitted.</summary>
    public class ParticleNode : ContainerNode
    {
        public ParticleNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public ParticleLayer RootLayer { get; } = new ParticleLayer();
    }


    public class ParticleLayer
    {
        public ParticleEmitterEnvironment EmitterEnvironment { get; } = new ParticleEmitterEnvironment();
    }


    public class ParticleEmitterEnvironment
    {
        public float Duration { get; set; }
    }
}
