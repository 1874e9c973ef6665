/*
 * Runs the gift center widget, which shows either a red-dot count of waiting gifts or a countdown
 * to the next gift. While started, it listens to the gifts counter service and switches between
 * the two displays. A frame-driven Countdown, created in OnStart and disposed in OnStop, raises
 * started, updated and stopped events that show, refresh and hide the countdown text. A click
 * opens the gift center inbox.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Icon;
using BB.Features.Utils;
using BB.Utils;
using System;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class GiftCenterWidgetController : ControllerBase
    {
        /// <summary>
        /// Counts above this cap are shown as "99+". For example, 150 becomes "99+", while 99 stays
        /// "99".
        /// </summary>
        private const int MaxVisibleValue = 99;

        private readonly IGiftCenterWidgetComponent _giftCenterWidget;
        private readonly IOpenGiftCenterCommand _openGiftCenterCommand;
        private readonly IGiftsCounterService _giftsCounterService;

        /// <summary>
        /// Replaced on every start and disposed on every stop, so it is only valid between the two.
        /// </summary>
        private Countdown _countdown;

        public GiftCenterWidgetController(
            IGiftCenterWidgetComponent giftCenterWidget,
            IOpenGiftCenterCommand openGiftCenterCommand,
            IGiftsCounterService giftsCounterService)
        {
            _giftCenterWidget = giftCenterWidget;
            _openGiftCenterCommand = openGiftCenterCommand;
            _giftsCounterService = giftsCounterService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _countdown = new Countdown(Canvas.Game.FramePulse);

            _countdown.Started += OnCountdownStarted;
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;

            _giftCenterWidget.Clicked += OnClicked;

            _giftsCounterService.GiftsCountUpdated += OnGiftsCounterServiceGiftsCountUpdated;
            _giftsCounterService.CountdownUpdated += OnGiftsCounterServiceCountdownUpdated;

            // A non-zero count shows the red dot. A zero count starts the countdown toward the
            // service's next gift date.
            if (_giftsCounterService.Count != 0)
            {
                SetAndShowRedDotNotification(_giftsCounterService.Count);
            }
            else
            {
                StartCountdown(_giftsCounterService.NextGiftDate);
            }
        }

        protected override void OnStop()
        {
            _countdown.Started -= OnCountdownStarted;
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;

            _giftCenterWidget.Clicked -= OnClicked;

            _giftsCounterService.GiftsCountUpdated -= OnGiftsCounterServiceGiftsCountUpdated;
            _giftsCounterService.CountdownUpdated -= OnGiftsCounterServiceCountdownUpdated;

            // Disposed after its handlers are removed, so no handler runs on a disposed countdown.
            _countdown.Dispose();
        }

        protected override void OnDispose()
        {
        }

        private async void OnClicked()
        {
            // The child view context exists only for this opening and is disposed when the command
            // finishes.
            using (var childViewContext = ViewContext.CreateChild())
            {
                // The click handler is detached while the gift center is open, so repeated clicks
                // cannot start a second opening. It is reattached after the await.
                _giftCenterWidget.Clicked -= OnClicked;

                // The gift center is opened with the parent controller as its owner, not this
                // widget controller.
                await _openGiftCenterCommand.ExecuteAsync(Parent, GiftCenterOpeningParameters.Inbox, childViewContext);

                _giftCenterWidget.Clicked += OnClicked;
            }
        }

        private void OnCountdownStarted(TimeSpan timeSpan)
        {
             _giftCenterWidget.ShowCountdown();
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            string countdownValue = TimeFormatter.ToCountdown(timeSpan);
            _giftCenterWidget.SetCountdownValue(countdownValue);
        }

        private void OnCountdownStopped(TimeSpan timeSpan)
        {
            _giftCenterWidget.HideCountdown();
        }

        private void OnGiftsCounterServiceCountdownUpdated(DateTime nextGiftTime)
        {
            // The running countdown is stopped before it restarts with the new target time.
            _countdown.Stop();
            StartCountdown(nextGiftTime);
        }

        private void OnGiftsCounterServiceGiftsCountUpdated(int giftsCount)
        {
            if (giftsCount != 0)
            {
                // While gifts are waiting, the countdown is stopped and the red dot takes its
                // place.
                _countdown.Stop();
                SetAndShowRedDotNotification(giftsCount);
            }
            else
            {
                // With no gifts left, the red dot is hidden and the countdown targets the
                // service's next gift date.
                _giftCenterWidget.HideRedDotNotification();
                StartCountdown(_giftsCounterService.NextGiftDate);
            }
        }

        private void StartCountdown(DateTime nextGiftTime)
        {
            // Target times that are now or already past do not start a countdown, which avoids
            // counting toward a moment already reached. Times are compared against UtcNow.
            if (nextGiftTime <= DateTime.UtcNow)
            {
                return;
            }

            _countdown.Start(nextGiftTime);
        }

        private void SetAndShowRedDotNotification(int giftsCount)
        {
            string value = giftsCount > MaxVisibleValue
               ? $"{MaxVisibleValue}+"
               : $"{giftsCount}";

            _giftCenterWidget.SetRedDotNotificationValue(value);
            _giftCenterWidget.ShowRedDotNotification();
        }
    }
}
