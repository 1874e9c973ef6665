// Replaces the Browser.Ng library's size model (stand-in written from the game's callers).
namespace Browser.Ng.Models
{
    public struct Size
    {
        public Size(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }

        public float Height { get; }
    }
}
