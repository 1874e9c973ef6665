/*
 * Move-from-to action between two nodes that uses linear interpolation and a linear time curve.
 * The duration is given in milliseconds as a float.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Dice.Common.Animators
{
    public class LinearMoveFromToObjectAction : MoveFromToObjectAction
    {
        public LinearMoveFromToObjectAction(AbstractNode target, AbstractNode from, AbstractNode to, float durationMs)
            : base(target, from, to)
        {
            // Position and timing are both linear, so the target moves at a constant speed.
            this.WithInterpolateFunction(Vector2D.LinearInterpolationDelegate);
            this.WithTimeFunction(Linear.LinearOnUnitIntervalDelegate).WithDuration(durationMs);
        }
    }
}
