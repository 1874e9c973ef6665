/*
 * Moves a node along a cubic Bezier curve through four control points. The interpolation ignores
 * its start and end arguments and evaluates the curve at the time scale.
 */
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class CubicBezierMoveAction : AbstractBezierMoveAction
    {
        public CubicBezierMoveAction(AbstractNode objToMove, float duration,
            Vector2D p0, Vector2D p1, Vector2D p2, Vector2D p3)
            : base(objToMove, duration, p0, p3)
        {
            InterpolateFunction = (start, end, scale) => 
                BezierInterpolations.Cubic.CalculateBezierPoint(scale, p0, p1, p2, p3);
        }
    }
}
