/*
 * Moves a node from another node's position to a third node's position. Both positions are read in
 * world space and converted into the moving node's parent space. Each interpolated value is
 * written straight to the node's position.
 */
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class MoveFromToObjectAction : InterpolateIntervalAction<Vector2D>
    {
        private readonly AbstractNode _from;
        private readonly AbstractNode _target;
        private readonly AbstractNode _dest;

        public MoveFromToObjectAction(AbstractNode target, AbstractNode from, AbstractNode to)
        {
            _from = from;
            _target = target;
            _dest = to;
            ValueChange += v => _target.TransformModel.Position = v;
        }

        public override void Begin()
        {
            _target.TransformModel.Position = _target.Parent.CalculateWorldToLocal(_from.TransformModel.WorldTransform.Position);
            StartValue = _target.TransformModel.Position;
            base.Begin();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            // The end point is recomputed every update, so the move follows a destination node
            // that is itself moving.
            EndValue = _target.Parent.CalculateWorldToLocal(_dest.TransformModel.WorldTransform.Position);
            return base.Update(elapsedtime, lastupdatetime);
        }
    }
}
