/*
 * Turns a node linearly to an absolute angle in radians, writing the interpolated angle to the
 * node after every update.
 */
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.MonosyneExt.Actions
{
    public class RotateToRadiansObjectAction : InterpolateIntervalAction<float>
    {
        private readonly AbstractNode _obj;

        public RotateToRadiansObjectAction(AbstractNode obj,
            float radians,
            int duration)
        {
            _obj = obj;
            // The start angle is read at construction, not at Begin, so any turn made in between
            // is overwritten once the action runs.
            StartValue = _obj.TransformModel.AngleInRadians;
            EndValue = radians;
            DurationInMilliseconds = duration;
            InterpolateFunction = MathHelper.LinearFloatInterpolationDelegate;
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var retVal = base.Update(elapsedtime, lastupdatetime);

            _obj.TransformModel.AngleInRadians = Value;

            return retVal;
        }
    }
}
