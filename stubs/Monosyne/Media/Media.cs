// Stand-in for the Monosyne game engine: image decoding and textures read from streams. No image is decoded; the images and textures are empty.
using System;
using System.IO;
using Monosyne.Content;
using Monosyne.Graphics;
using Monosyne.Platform;

namespace Monosyne.Media
{
    public struct ImageOption
    {
        public bool Premultiply { get; set; }
    }


    /// <summary>Decodes and encodes images of one format.</summary>
    public interface IImageProvider
    {
        Image Decode(Stream stream, ImageOption options);

        void Encode(Image image, Stream stream);

        void Encode(Stream stream, Monosyne.Images.BitmapImage image, ImageFormat format);
    }


    public static class TextureReader
    {
        /// <summary>The texture of an image in the stream; the stand-in decodes nothing and gives an empty texture.</summary>
        public static Texture2D ReadTexture(Stream stream, IImageProvider provider, IPlatform platform, string name, ImageOption options, bool generateMipMaps)
        {
            return new Texture2D(0, 0);
        }
    }
}


namespace Monosyne.Images
{
    public class BitmapImage : IDisposable
    {
        public BitmapImage(object format, int width, int height, byte[] dataBlock)
        {
            Format = format;
            Width = width;
            Height = height;
            DataBlock = dataBlock;
        }


        public object Format { get; }

        public int Width { get; }

        public int Height { get; }

        public byte[] DataBlock { get; }

        public void Dispose()
        {
        }

        /// <summary>An empty bitmap of the given size, four bytes a pixel.</summary>
        public BitmapImage(object format, int width, int height, bool premultipliedAlpha)
            : this(format, width, height, new byte[width * height * 4])
        {
        }
    }
}
