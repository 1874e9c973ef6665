// Stand-in for the Monosyne game engine: video nodes. They keep their description; no video is decoded.
using Monosyne.Graphics;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace Monosyne.Video
{
    public class VideoDescription
    {
        public float FrameWidth { get; set; }

        public float FrameHeight { get; set; }

        public uint TotalFrames { get; set; }

        public uint FrameRate { get; set; }
    }


    public abstract class AbstractVideoFrame
    {
        public Texture2D FrameTexture { get; protected set; }
    }


    public class VideoFrameNode : ContainerNode
    {
        public VideoFrameNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public AbstractVideoFrame VideoFrame { get; set; }
    }


    public class VideoStreamingNode : ContainerNode
    {
        public VideoStreamingNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public VideoDescription VideoDescription { get; set; }
    }


    public class VideoFrameSourceNode : ContainerNode
    {
        public VideoFrameSourceNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public VideoDescription VideoDescription { get; set; }
    }


    /// <summary>A node kept inside the projection bounds.</summary>
    public class ProjectionBoundsNode : ContainerNode
    {
        public ProjectionBoundsNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public bool StickToProjection { get; set; }
    }


    /// <summary>A text editor view of one line.</summary>
    public abstract class AbstractTextEditNode : ContainerNode
    {
        protected AbstractTextEditNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public ITextLineRenderer TextLineRenderer { get; } = new TextLineRenderer();
    }


    public class StrategyCollection
    {
        public static readonly object[] DefaultStrategyCollection = { new object(), new object() };
    }
}
