/*
 * Shows the gift center icon on the canvas while the controller is started. It keeps the icon's
 * count in sync with IGiftsCounterService and shows a countdown to the next gift only when the
 * count is zero. The icon is created at initialize, subscribed to service events on start and
 * detached on stop. Clicks dispatch an OpenGiftCenterEvent for the inbox.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.GiftCenter.Views;

namespace BB.Features.GiftCenter.Icon
{
    public class GiftCenterIconController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IGiftsCounterService _giftsCounterService;
        private IGiftIcon _icon;

        public GiftCenterIconController(IUiFactory uiFactory, IGiftsCounterService giftsCounterService)
        {
            _uiFactory = uiFactory;
            _giftsCounterService = giftsCounterService;
        }

        protected override void OnInitialize()
        {
            _icon = _uiFactory.Create<IGiftIcon>();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_icon);

            _icon.SetCount(_giftsCounterService.Count);
            _icon.Clicked += OnIconClicked;
            SetCountdown(_giftsCounterService.NextGiftDate);

            _giftsCounterService.GiftsCountUpdated += GiftsCounterServiceOnGiftsCountUpdated;
            _giftsCounterService.CountdownUpdated += GiftsCounterServiceOnCountdownUpdated;
        }

        protected override void OnDispose()
        {
            _icon.Clicked -= OnIconClicked;
            _icon.Dispose();
        }

        protected override void OnStop()
        {
            _icon.Clicked -= OnIconClicked;

            _giftsCounterService.GiftsCountUpdated -= GiftsCounterServiceOnGiftsCountUpdated;
            _giftsCounterService.CountdownUpdated -= GiftsCounterServiceOnCountdownUpdated;

            Canvas.RemoveChild(_icon);
        }

        private void GiftsCounterServiceOnCountdownUpdated(DateTime nextGift)
        {
            SetCountdown(nextGift);
        }

        private void SetCountdown(DateTime nextGift)
        {
            // A non-zero count leaves the countdown as it is; the count handler hides it in that
            // case.
            if (_giftsCounterService.Count != 0) return;

            // A date at or before DateTime.UtcNow hides the countdown, for example
            // DateTime.MinValue.
            if (nextGift <= DateTime.UtcNow)
                _icon.HideCountdown();
            else
                _icon.SetCountdown(nextGift);
        }

        private void GiftsCounterServiceOnGiftsCountUpdated(int i)
        {
            _icon.SetCount(i);
            // A count of zero re-evaluates the countdown from the stored next date; any other
            // count hides it.
            if (i == 0)
                SetCountdown(_giftsCounterService.NextGiftDate);
            else
                _icon.HideCountdown();
        }

        private async void OnIconClicked()
        {
            // The handler is detached while the event is awaited, so further clicks do nothing
            // until the dispatch completes.
            _icon.Clicked -= OnIconClicked;
            await this.DispatchAsyncEventAsync(new OpenGiftCenterEvent(GiftCenterOpeningParameters.Inbox));
            _icon.Clicked += OnIconClicked;
        }
    }
}
