/*
 * Move action between two nodes, set up with linear position interpolation and linear timing over
 * durationMs milliseconds.
 */
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Bingo.Common.Actions
{
    public class LinearMoveFromToObjectAction : MoveFromToObjectAction
    {
        public LinearMoveFromToObjectAction(AbstractNode target, AbstractNode from, AbstractNode to, int durationMs) : base(target, from, to)
        {
            WithInterpolateFunction(Vector2D.LinearInterpolationDelegate);
            // The duration is set on the object that WithTimeFunction returns.
            WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(durationMs);
        }
    }
}
