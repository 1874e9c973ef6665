/*
 * Maps a point in screen coordinates into a projection rectangle, one axis at a time: offset from
 * the viewport's edge, scaled by the size ratio, shifted by the projection's origin.
 */
using Monosyne;
using Monosyne.Graphics;

namespace BB.MonosyneExt.Utils
{
    public static class ProjectionHelpers
    {
        public static Vector2D GetProjectionPoint(Vector2D screenPoint, RectangleF projection, ViewPort screen)
        {
            return new Vector2D(GetProjectionPointX(screenPoint.X, projection, screen),
                                GetProjectionPointY(screenPoint.Y, projection, screen));
        }

        public static float GetProjectionPointX(float x, RectangleF projection, ViewPort screen)
        {
            var z = x - screen.Left;
            var k = projection.Width/screen.Width;
            // E.g. Left 100, width 200, projection X 0 and width 1000: x = 150 gives 50 × 5 + 0 =
            // 250.
            return z*k + projection.X;
        }

        public static float GetProjectionPointY(float y, RectangleF projection, ViewPort screen)
        {
            var z = y - screen.Top;
            var k = projection.Height/screen.Height;
            return z*k + projection.Y;
        }
    }
}
