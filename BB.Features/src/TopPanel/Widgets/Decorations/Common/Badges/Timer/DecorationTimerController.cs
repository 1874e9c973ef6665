/*
 * Shows a countdown on a decoration badge until the decoration's end date. While started it
 * follows the top-timer availability provider, starting the countdown when availability turns on
 * and stopping it when it turns off. Expand and collapse events start or stop it only while
 * available. The countdown's callbacks show, refresh and hide the view's timer, and a stop raised
 * by the countdown also bubbles a DecorationTimerExpiredEvent.
 */
namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer
{
    using System;
    using BB.Controllers;
    using BB.Features.TopPanel.Widgets.Common.Event;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer.Events;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
    using BB.Features.Utils;

    public class DecorationTimerController : ControllerBase
    {
        private readonly ITopTimerDecorationAvailabilityProvider _topTimerDecorationAvailabilityProvider;
        private readonly IDecorationTimerView _view;
        private readonly WidgetDecorationDataModel _model;
        private Countdown _countdown;
        /// <summary>
        /// Defaults to true but is overwritten from the provider as soon as OnStart runs.
        /// </summary>
        private bool _timerAvailable = true;

        public DecorationTimerController(Parameters parameters, ITopTimerDecorationAvailabilityProvider topTimerDecorationAvailabilityProvider)
        {
            _topTimerDecorationAvailabilityProvider = topTimerDecorationAvailabilityProvider;
            _view = parameters.View;
            _model = parameters.Model;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _topTimerDecorationAvailabilityProvider.AvailabilityChanged += OnAvailabilityChanged;
            // Applies the current availability immediately instead of waiting for the first
            // change, so an available timer with a future end date starts counting on start.
            SetTimerDecorationAvailability(_topTimerDecorationAvailabilityProvider.IsAvailable);
        }

        protected override void OnStop()
        {
            _topTimerDecorationAvailabilityProvider.AvailabilityChanged -= OnAvailabilityChanged;
            StopCountdown();
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // The guards keep expand from restarting a countdown the provider has switched
                // off. Every event still reaches the base handler.
                case ExpandWidgetEvent _ when _timerAvailable:
                {
                    StartCountdown(_model.DateEnd);
                    break;
                }

                case CollapseWidgetEvent _ when _timerAvailable:
                {
                    StopCountdown();
                    break;
                }
            }

            return base.HandleEvent(e);
        }

        private void OnAvailabilityChanged()
        {
            SetTimerDecorationAvailability(_topTimerDecorationAvailabilityProvider.IsAvailable);
        }

        /// <summary>
        /// Acts even when the value is unchanged, so a repeated true calls Start again on an
        /// existing countdown with the model's end date.
        /// </summary>
        private void SetTimerDecorationAvailability(bool isAvailable)
        {
            _timerAvailable = isAvailable;
            switch (isAvailable)
            {
                case true:
                {
                    StartCountdown(_model.DateEnd);
                    break;
                }

                case false:
                {
                    StopCountdown();
                    break;
                }
            }
        }

        private void OnCountdownStarted(TimeSpan timeSpan)
        {
            _view.ShowTimer();
            _view.UpdateTimer(timeSpan);
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            _view.UpdateTimer(timeSpan);
        }

        /// <summary>
        /// StopCountdown detaches this handler before disposing, so only stops the countdown raises
        /// while still subscribed hide the timer here and bubble the expired event.
        /// </summary>
        private void OnCountdownStopped(TimeSpan timeSpan)
        {
            _view.HideTimer();
            DispatchBubblingEvent(new DecorationTimerExpiredEvent());
        }

        /// <summary>
        /// An end date not after Time.Now is ignored and leaves any existing countdown as it is.
        /// The countdown is created once, with the view's frame pulse and 1000 for both numeric
        /// arguments. Handlers are attached only at creation, so later starts reuse the same
        /// instance.
        /// </summary>
        private void StartCountdown(DateTime zeroTime)
        {
            if (zeroTime > Time.Now)
            {
                if (_countdown == null)
                {
                    _countdown = new Countdown(_view.TimerFramePulse, 1000f, 1000f);
                    _countdown.Started += OnCountdownStarted;
                    _countdown.Updated += OnCountdownUpdated;
                    _countdown.Stopped += OnCountdownStopped;
                }

                _countdown.Start(zeroTime);
            }
        }

        /// <summary>
        /// Detaches handlers, hides the timer, disposes and clears the field, so the next
        /// StartCountdown builds a fresh countdown; with no countdown it does nothing.
        /// </summary>
        private void StopCountdown()
        {
            if (_countdown != null)
            {
                _countdown.Started -= OnCountdownStarted;
                _countdown.Updated -= OnCountdownUpdated;
                _countdown.Stopped -= OnCountdownStopped;
                _view.HideTimer();
                _countdown.Dispose();
                _countdown = null;
            }
        }

        /// <summary>
        /// Bundles the badge's timer view and decoration data for the controller's constructor.
        /// </summary>
        public class Parameters
        {
            public readonly IDecorationTimerView View;
            public readonly WidgetDecorationDataModel Model;

            public Parameters(IDecorationTimerView view, WidgetDecorationDataModel model)
            {
                View = view;
                Model = model;
            }
        }
    }
}
