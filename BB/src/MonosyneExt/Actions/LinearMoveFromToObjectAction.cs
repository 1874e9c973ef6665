/*
 * Sets up the node-to-node move for a straight path at constant speed: linear position
 * interpolation, a linear time curve and the given duration in milliseconds.
 */
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.MonosyneExt.Actions
{
    public class LinearMoveFromToObjectAction : MoveFromToObjectAction
    {
        public LinearMoveFromToObjectAction(AbstractNode target, AbstractNode from, AbstractNode to, float durationMs)
            : base(target, from, to)
        {
            WithInterpolateFunction(Vector2D.LinearInterpolationDelegate);
            WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(durationMs);
        }
    }
}
