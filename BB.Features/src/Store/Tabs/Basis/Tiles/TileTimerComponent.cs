/*
 * Shows a countdown for a store tile in its "tf_timer" text node and raises Elapsed when the
 * countdown ends. Start replaces any running countdown, and the CountdownBehavior calls back into
 * this object's OnUpdated and OnEnded methods.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Basis.Tiles
{
    internal sealed class TileTimerComponent : ITileTimerComponent, BB.Features.Utils.ICountdownView
    {
        /// <summary>
        /// The event starts with an empty handler, so OnEnded can raise it without a null check
        /// when nothing has subscribed.
        /// </summary>
        public event Action Elapsed = () => { };

        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly IFramePulse _framePulse;
        private BB.Features.Utils.CountdownBehavior? _countdownBehavior;

        public TileTimerComponent(ContainerNode timerNode)
        {
            _timerTextNode = timerNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            _framePulse = timerNode.GetFramePulse();
        }

        public void OnStarted()
        {
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            // Each update redraws the remaining time, formatted by TimeFormatter.ToCountdown.
            _timerTextNode.ChangeText(TimeFormatter.ToCountdown(timeSpan));
        }

        public void OnEnded()
        {
            Elapsed();
        }

        public void Start(TimeSpan collectTimerInterval)
        {
            // Any previous countdown is stopped and disposed first, so two countdowns never write
            // to the same text node.
            RemoveTimer();
            _countdownBehavior = new(_framePulse, this, 300f, 300f);
            // The end time is fixed when Start is called: current time plus the interval.
            _countdownBehavior.Start(Time.Now + collectTimerInterval);
        }

        public void Dispose()
        {
            RemoveTimer();
        }

        private void RemoveTimer()
        {
            if (_countdownBehavior != null)
            {
                _countdownBehavior.Stop();
                _countdownBehavior.Dispose();
            }
        }
    }
}
