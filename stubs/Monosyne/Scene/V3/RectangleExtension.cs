// Stand-in for the Monosyne game engine: the rectangle helper the scene code calls by this name.
namespace Monosyne.Scene.V3
{
    public static class RectangleExtension
    {
        /// <summary>The bounds of a rectangle moved by the origin, transformed and placed at the position.</summary>
        public static void BoundingRectangle(Vector2D position, Vector2D origin, Rectangle rectangle, Matrix2D transform, ref RectangleF result)
            => RectangleF.BoundingRectangle(position, origin, rectangle, transform, ref result);
    }
}
