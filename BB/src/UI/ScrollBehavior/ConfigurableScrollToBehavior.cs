/*
 * Runs a scroll animation with an interpolation action supplied by the caller. The action is
 * stepped on each frame pulse, and every interpolated value it produces is reported as a position
 * change. Begin restarts the animation from position to offset. Cancel, or the step that finishes
 * the action, detaches the frame handler and raises scroll finished.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene;
using System;

namespace BB.UI.ScrollBehavior
{
    public class ConfigurableScrollToBehavior : ScrollToBehavior, IDisposable
    {
        private readonly IFramePulse _framePulse;

        private readonly InterpolateIntervalAction<Vector2D> _action;

        public ConfigurableScrollToBehavior(IFramePulse framePulse, InterpolateIntervalAction<Vector2D> action)
        {
            _framePulse = framePulse;
            _action = action;
            _action.ValueChange += OnChangePosition;
        }

        public override void Begin(Vector2D position, Vector2D offset)
        {
            // Detaching first keeps a repeated Begin from attaching OnUpdate twice and stepping
            // the action twice per frame.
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
            _action.ValueChange -= OnChangePosition;
            // Cancel raises scroll finished even when no scroll is running, so disposing always
            // signals it once.
            Cancel();
        }

        private void OnUpdate(float time)
        {
            if (_action.Step(time))
                Cancel();
        }
    }
}
