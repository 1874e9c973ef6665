/*
 * Turns a node by a relative amount. The end angle is the start angle plus the given angle, and
 * each update writes the interpolated angle to the node.
 */
using System;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class RotateObjectAction : InterpolateIntervalAction<float>
    {
        private readonly AbstractNode _obj;

        public RotateObjectAction(AbstractNode obj,
            float angle,
            float duration,
            Func<float, float, float, float> interpolationFunc)
        {
            _obj = obj;
            // Both ends are fixed at construction. A node at 30 given angle 90 turns from 30 to
            // 120, even if it was rotated before the action started.
            StartValue = _obj.TransformModel.Angle;
            EndValue = StartValue + angle;
            DurationInMilliseconds = duration;
            InterpolateFunction = interpolationFunc;
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var retVal = base.Update(elapsedtime, lastupdatetime);

            _obj.TransformModel.Angle = Value;

            return retVal;
        }
    }
}
