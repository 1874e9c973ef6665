/*
 * Builds fly animations that move a node along a cubic Bezier curve while fading it out, with both
 * running in parallel for the same duration. The control points sit off the path's midpoint, along
 * the unit perpendicular, at distances scaled by the path length, so the curve bends in proportion
 * to how far the node travels.
 */
using BB.MonosyneExt.Actions;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.GiftCenter.Views
{
    static class PodFlyAnimations
    {
        static public AbstractIntervalAction CreditsAnimation(AbstractNode node, Vector2D from, Vector2D to, int duration)
        {
            var perpendicular = Perpendicular(from, to);
            var length = Length(from, to);
            var cnt = (from + to) * 0.5f;
            // Credits and power-ups bow to one side: the first control point is half the length
            // out and the second sits at the midpoint. Example: (0,0) to (100,0) gives
            // perpendicular (0,-1) and control points (50,-50) and (50,0).
            var bezierPoint1 = cnt + perpendicular * (length / 2f);
            var bezierPoint2 = cnt;

            var moveAction = new CubicBezierMoveAction(node, duration, from, bezierPoint1, bezierPoint2, to);
            var opacityAction = OpacityAnimation(node, duration);
            return new ParallelInterval(moveAction, opacityAction);
        }

        static public AbstractIntervalAction PowerupsAnimation(AbstractNode node, Vector2D from, Vector2D to, int duration)
        {
            return CreditsAnimation(node, from, to, duration);
        }

        static public AbstractIntervalAction SpinsAnimation(AbstractNode node, Vector2D from, Vector2D to, int duration)
        {
            var perpendicular = Perpendicular(from, to);
            var length = Length(from, to);
            var cnt = (from + to) * 0.5f;
            // Spins place the control points on opposite sides, a third of the length one way and
            // a quarter the other, which gives an S-shaped path.
            var bezierPoint1 = cnt - perpendicular * (length / 3f);
            var bezierPoint2 = cnt + perpendicular * (length / 4f);

            var moveAction = new CubicBezierMoveAction(node, duration, from, bezierPoint1, bezierPoint2, to);
            var opacityAction = OpacityAnimation(node, duration);
            return new ParallelInterval(moveAction, opacityAction);
        }

        static AbstractIntervalAction OpacityAnimation(AbstractNode node, int duration)
        {
            // Alpha is left alone for the first quarter of the duration, then falls linearly from
            // 255 to 0 over the rest. Example: duration 400 gives a delay of 100 and a fade of
            // 300.
            var startDelay = duration / 4;
            var delay = new EmptyIntervalAction(startDelay);
            var fade = new InterpolateIntervalAction<float>()
                .WithParameters(duration - startDelay, 255f, 0f, MathHelper.LinearFloatInterpolationDelegate);
            fade.ValueChange += f => node.TransformModel.ColorA = (byte)f;
            var sequence = new SequenceInterval(delay, fade);

            return sequence;
        }

        static Vector2D Perpendicular(Vector2D start, Vector2D end)
        {
            var dir = end - start;
            Vector2D.Normalize(ref dir, ref dir);
            // Rotating the normalized direction gives a unit vector, so the size of the offset
            // comes only from Length.
            return new Vector2D(dir.Y, -dir.X);
        }

        static float Length(Vector2D from, Vector2D to)
        {
            var dir = from - to;
            return Vector2D.Length(ref dir);
        }
    }
}
