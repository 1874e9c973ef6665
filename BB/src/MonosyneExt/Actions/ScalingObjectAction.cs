/*
 * Scales a node from its current scale to a target scale with the given interpolation. Each
 * interpolated scale is written to the node after the base update.
 */
using System;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class ScalingObjectAction : InterpolateIntervalAction<Vector2D>
    {
        private readonly AbstractNode _obj;

        public ScalingObjectAction(AbstractNode obj,
            Vector2D scale,
            float duration,
            Func<Vector2D, Vector2D, float, Vector2D> interpolationFunc)
        {
            _obj = obj;
            // The start scale is captured at construction, so the tween begins from that value
            // even if the node's scale changes before the action starts.
            StartValue = _obj.TransformModel.Scale;
            EndValue = scale;
            DurationInMilliseconds = duration;
            InterpolateFunction = interpolationFunc;
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var retVal = base.Update(elapsedtime, lastupdatetime);

            _obj.TransformModel.Scale = Value;

            return retVal;
        }
    }
}
