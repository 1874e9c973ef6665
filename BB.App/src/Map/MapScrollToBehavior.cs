/*
 * Animates a scroll from a start position to an end position with a quadratic ease-out, lasting
 * 500 ms unless ScrollToDuration changes it. Begin loads the interpolation action and subscribes
 * to the frame pulse. Each frame steps the action, which reports values to OnChangePosition. When
 * a step reports true, or Cancel is called, the frame handler is detached and OnScrollFinished
 * runs.
 */
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene;
using System;
using Monosyne.Utils.Tweeners;

namespace BB.App.Map
{
    internal class MapScrollToBehavior : ScrollToBehavior, IDisposable
    {
        private const int DefaultScrollDuration = 500;

        private readonly IFramePulse _framePulse;
        private readonly InterpolateIntervalAction<Vector2D> _action;

        public MapScrollToBehavior(IFramePulse framePulse)
        {
            _framePulse = framePulse;
            _action = new InterpolateIntervalAction<Vector2D>();
            _action.InterpolateFunction = Vector2D.LinearInterpolationDelegate;
            _action.TimeFunction = Quad.EaseOutOnUnitIntervalDelegate;
            _action.DurationInMilliseconds = DefaultScrollDuration;
            _action.ValueChange += OnChangePosition;
        }

        public float ScrollToDuration
        {
            set { _action.DurationInMilliseconds = value; }
        }

        public override void Begin(Vector2D position, Vector2D offset)
        {
            // Detaching first keeps a restarted scroll from adding a second frame handler, which
            // would step the action twice per frame.
            _framePulse.FramePulsate -= OnUpdate;
            _action.StartValue = position;
            _action.EndValue = offset;
            _action.Begin();
            _framePulse.FramePulsate += OnUpdate;
        }

        public override void Cancel()
        {
            _framePulse.FramePulsate -= OnUpdate;
            OnScrollFinished();
        }

        public void Dispose()
        {
            // The value handler is detached before Cancel, so nothing more reaches
            // OnChangePosition once disposal starts.
            _action.ValueChange -= OnChangePosition;

            Cancel();
        }

        private void OnUpdate(float time)
        {
            if (_action.Step(time))
                Cancel();
        }
    }
}
