// Stand-in for the Monosyne game engine: sprite sheets (frames of an image; no image is read).
using System;
using System.Collections.Generic;

namespace Monosyne.Sprite
{
    public class SpriteFrame
    {
        public SpriteFrame(int width, int height)
        {
            Width = width;
            Height = height;
        }


        public int Width { get; }

        public int Height { get; }
    }


    public class SpriteFrameSheet : IDisposable
    {
        public SpriteFrameSheet(IReadOnlyList<SpriteFrame> frames)
        {
            FrameArray = frames;
        }


        public IReadOnlyList<SpriteFrame> FrameArray { get; }


        /// <summary>A sheet of one frame covering the whole texture.</summary>
        public static SpriteFrameSheet Create(Graphics.Texture2D texture) => new SpriteFrameSheet(new[] { new SpriteFrame(texture.Width, texture.Height) });

        public void DisposeIfNotNull() => Dispose();

        public void Dispose()
        {
        }
    }
}
