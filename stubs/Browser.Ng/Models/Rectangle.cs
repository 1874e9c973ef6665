// Replaces the Browser.Ng library's rectangle model (stand-in written from the game's callers).
namespace Browser.Ng.Models
{
    public struct Rectangle
    {
        public Rectangle(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; }

        public float Y { get; }

        public float Width { get; }

        public float Height { get; }
    }
}
