/*
 * Tweens a node's color between two given colors. The base class computes each value with the
 * supplied interpolation function, and the override copies it into the node's transform after
 * every update.
 */
using System;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class ChangeObjectColorAction : InterpolateIntervalAction<Color>
    {
        private readonly AbstractNode _obj;

        public ChangeObjectColorAction(AbstractNode obj,
            Color startValue,
            Color endValue,
            float duration,
            Func<Color, Color, float, Color> interpolationFunc)
        {
            _obj = obj;
            StartValue = startValue;
            EndValue = endValue;
            DurationInMilliseconds = duration;
            InterpolateFunction = interpolationFunc;
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var retVal = base.Update(elapsedtime, lastupdatetime);

            // This runs after the base update, so the node shows this step's value.
            _obj.TransformModel.Color = Value;

            return retVal;
        }
    }
}
