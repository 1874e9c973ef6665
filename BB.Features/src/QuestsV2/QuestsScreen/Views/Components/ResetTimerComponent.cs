/*
 * Counts down to a reset time in a text node and raises Elapsed when the countdown stops at zero.
 * Start creates a new Countdown on the root node's frame pulse and subscribes to its started,
 * updated and stopped events. These handlers write the formatted remaining time and switch the
 * optional "show" and "hide" states. Any earlier countdown is unsubscribed and disposed before a
 * new one starts, and also on Stop and Dispose.
 */
using System;
using BB.Features.Infra;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Components;
using Monosyne.Scene.V3.Logic;

namespace BB.Features.QuestsV2.QuestsScreen.Views.Components
{
    public class ResetTimerComponent : IResetTimerComponent
    {
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly IControlComponentHolder _timerStates;
        private readonly Func<TimeSpan, string> _textFormatFunc;
        /// <summary>
        /// Starts with an empty delegate, so it can be invoked without a null check.
        /// </summary>
        public event Action Elapsed = delegate { };

        protected IFramePulse FramePulse { get; set; }
        private Countdown _countdown;

        public ResetTimerComponent(ContainerNode rootNode, Func<TimeSpan, string> textFormatFunc)
        {
            _timerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            // Looked up with FindById rather than the verifying lookup, so the state switcher may
            // be missing; the state calls use null-conditional access for this reason.
            _timerStates = rootNode.FindById<IControlComponentHolder>("timer_states");
            _textFormatFunc = textFormatFunc;
            // Frame pulse of the root node, passed to each Countdown created in Start.
            FramePulse = rootNode.GetFramePulse();
        }

        public void Start(DateTime resetTime)
        {
            // The old countdown is dropped first, so its events no longer update this component.
            DisposeCountdownIfNotNull();

            _countdown = new Countdown(FramePulse);
            _countdown.Started += OnStarted;
            _countdown.Stopped += OnStopped;
            _countdown.Updated += OnUpdated;

            _countdown.Start(resetTime);
        }

        public void Stop()
        {
            // The countdown is stopped while still subscribed, then unsubscribed and disposed.
            _countdown?.Stop();
            DisposeCountdownIfNotNull();
        }

        public void Dispose()
        {
            DisposeCountdownIfNotNull();
        }

        protected virtual void OnStarted(TimeSpan timeLeft)
        {
            _timerStates?.ToState("show");
            SetTimeLeft(timeLeft);
        }

        protected virtual void OnUpdated(TimeSpan timeLeft)
        {
            SetTimeLeft(timeLeft);
        }

        protected virtual void OnStopped(TimeSpan timeLeft)
        {
            _timerStates?.ToState("hide");
            SetTimeLeft(timeLeft);

            // Elapsed fires only when the countdown reports zero time left on stop. A stop that
            // reports time remaining only hides the timer.
            if (timeLeft == TimeSpan.Zero)
            {
                Elapsed.Invoke();
            }
        }

        private void SetTimeLeft(TimeSpan timeLeft)
        {
            _timerTextNode.SetText(_textFormatFunc.Invoke(timeLeft));
        }

        /// <summary>
        /// Handlers are removed before disposal so this component stops reacting to the countdown.
        /// Nulling the field makes repeat calls do nothing.
        /// </summary>
        private void DisposeCountdownIfNotNull()
        {
            if (_countdown != null)
            {
                _countdown.Started -= OnStarted;
                _countdown.Stopped -= OnStopped;
                _countdown.Updated -= OnUpdated;
                _countdown.Dispose();
                _countdown = null;
            }
        }
    }
}
