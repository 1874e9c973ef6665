using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class QuadraticBezierMoveAction : AbstractBezierMoveAction
    {
        public QuadraticBezierMoveAction(AbstractNode objToMove, float duration, Vector2D p0, Vector2D p1, Vector2D p2)
            : base(objToMove, duration, p0, p2)
        {
            // Start and end are ignored. Only the progress fraction picks the point on the curve
            // through the three control points.
            InterpolateFunction = (start, end, scale) =>
                BezierInterpolations.Quadratic.CalculateBezierPoint(scale, p0, p1, p2);
        }
    }
}
