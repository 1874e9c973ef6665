/*
 * Brings a point into a rectangle. It passes X with the rectangle's left and right edges, and Y
 * with its top and bottom edges, to MathUtils.GetInRange.
 */
using BB.Utils;
using Monosyne;

namespace BB.MonosyneExt
{
    public static class VectorExtensions
    {
        public static Vector2D MoveIntoRectangle(this Vector2D vector, RectangleF rectangle)
        {
            var inRangeX = MathUtils.GetInRange(vector.X, rectangle.X, rectangle.GetRight());
            var inRangeY = MathUtils.GetInRange(vector.Y, rectangle.Y, rectangle.GetBottom());
            
            return new Vector2D(inRangeX, inRangeY);
        }
    }
}
