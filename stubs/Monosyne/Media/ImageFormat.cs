// Stand-in for the Monosyne game engine: the formats an image provider encodes to.
namespace Monosyne.Media
{
    public enum ImageFormat
    {
        Png,
        Jpg
    }
}
