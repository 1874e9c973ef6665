/*
 * Moves a node between two fixed points, used as its position values with no world conversion.
 * Begin puts the node at the start, and each interpolated value becomes its position.
 */
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class MoveFromToPositionAction : InterpolateIntervalAction<Vector2D>
    {
        private readonly Vector2D _from;
        private readonly AbstractNode _target;
        private readonly Vector2D _dest;

        public MoveFromToPositionAction(AbstractNode target, Vector2D from, Vector2D to)
        {
            _from = from;
            _target = target;
            _dest = to;
            ValueChange += v => _target.TransformModel.Position = v;
        }

        public override void Begin()
        {
            _target.TransformModel.Position = _from;
            StartValue = _target.TransformModel.Position;
            base.Begin();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            // This is reassigned each update, but always to the same fixed point.
            EndValue = _dest;
            return base.Update(elapsedtime, lastupdatetime);
        }
    }
}
