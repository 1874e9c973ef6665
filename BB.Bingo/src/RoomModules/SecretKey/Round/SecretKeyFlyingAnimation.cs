/*
 * Moves a view's content from one scene node to another at constant speed, using linear position
 * interpolation and a linear time curve. Animate builds a new action on each call and neither adds
 * nor removes the view itself.
 */
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne;
using Monosyne.Utils.Tweeners;

namespace BB.Bingo.RoomModules.SecretKey.Round
{
    internal class SecretKeyFlyingAnimation
    {
        /// <summary>
        /// Passed unchanged to WithDuration; the name gives milliseconds, so the flight lasts 800
        /// of them.
        /// </summary>
        private const int MoveDurationMs = 800;
        private readonly IContentView _movedView;

        private readonly AbstractNode _fromPoint;

        private readonly AbstractNode _toPoint;

        public SecretKeyFlyingAnimation(IContentView movedView, AbstractNode fromPoint, AbstractNode toPoint)
        {
            _movedView = movedView;
            _fromPoint = fromPoint;
            _toPoint = toPoint;
        }

        public AbstractAction Animate()
        {
            return new MoveFromToObjectAction(_movedView.Content, _fromPoint, _toPoint)
                    .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                    .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                    .WithDuration(MoveDurationMs);
        }
    }
}
