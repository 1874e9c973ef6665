/*
 * Base for moves along a curve. Subclasses supply the interpolation, and this class writes each
 * interpolated value straight into the node's position. On each Begin it restores the two end
 * points and places the node at the start point, converted from world space to its parent's space.
 */
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public abstract class AbstractBezierMoveAction : InterpolateIntervalAction<Vector2D>
    {
        private readonly AbstractNode _objToMove;
        private readonly Vector2D _startValue;
        private readonly Vector2D _endValue;

        protected AbstractBezierMoveAction(AbstractNode objToMove, float duration,
            Vector2D startValue, Vector2D endValue)
        {
            _objToMove = objToMove;
            _startValue = startValue;
            _endValue = endValue;
            DurationInMilliseconds = duration;
            ValueChange += v => _objToMove.TransformModel.Position = v;
        }

        public override void Begin()
        {
            // These are reassigned on every Begin, so a rerun starts from the same points.
            StartValue = _startValue;
            EndValue = _endValue;
            _objToMove.TransformModel.Position = _objToMove.Parent.CalculateWorldToLocal(StartValue);
            base.Begin();
        }
    }
}
