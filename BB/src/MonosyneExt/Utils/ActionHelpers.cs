/*
 * Builds tween actions for scene nodes: moving between positions or nodes, scaling and rotating.
 * Each one uses linear interpolation and a duration in milliseconds.
 */
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.MonosyneExt.Utils
{
    public static class ActionHelpers
    {
        /// <summary>
        /// Returns the same instance typed as T, so calls can chain without losing the concrete
        /// action type.
        /// </summary>
        public static T WithDuration<T>(this T @this, float durationInMs) where T : AbstractIntervalAction
        {
            @this.DurationInMilliseconds = durationInMs;
            return @this;
        }

        /// <summary>
        /// a + (b - a) * l interpolates linearly; for example, from (0,0) to (10,20) at l = 0.5 it
        /// gives (5,10).
        /// </summary>
        public static AbstractIntervalAction GetMoveAction(this AbstractNode obj, Vector2D from, Vector2D to, float duration) =>
            new MoveFromToPositionAction(obj, from, to)
                .WithInterpolateFunction((a, b, l) => a + (b - a) * l)
                .WithDuration(duration);

        /// <summary>
        /// When from is null, the moving node itself is the start object.
        /// </summary>
        public static AbstractIntervalAction GetMoveAction(this AbstractNode obj, AbstractNode to, float duration, AbstractNode from = null) =>
            new MoveFromToObjectAction(obj, from ?? obj, to)
                .WithInterpolateFunction((a, b, l) => a + (b - a) * l)
                .WithDuration(duration);

        public static AbstractIntervalAction GetScaleAction(this AbstractNode obj, Vector2D to, float duration)
        {
            var scaleAction = new InterpolateIntervalAction<Vector2D>();
            // Each interpolated value goes straight to the node's scale. The start value is the
            // scale read when the action is built, not when it runs.
            scaleAction.ValueChange += scale => { obj.TransformModel.Scale = scale; };

            return scaleAction
                .WithValues(obj.TransformModel.Scale, to)
                .WithInterpolateFunction((a, b, l) => a + (b - a) * l)
                .WithDuration(duration);
        }

        public static AbstractIntervalAction GetRotateAction(this AbstractNode obj, float to, float duration)
        {
            var rotateAction = new InterpolateIntervalAction<float>();
            rotateAction.ValueChange += angle => { obj.TransformModel.Angle = angle; };

            return rotateAction
                .WithValues(obj.TransformModel.Angle, to)
                .WithInterpolateFunction(MathHelper.LinearFloatInterpolationDelegate)
                .WithDuration(duration);
        }
    }
}
