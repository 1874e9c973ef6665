/*
 * Shows a room events badge inside an events-info view for one city and keeps both in step with
 * the city's events provider. OnInitialize asks the subclass for the info view, makes the badge
 * through the factory and nests the badge in it. OnStart starts a once-a-second refresh loop and
 * then attaches the view. The loop refills both data models only when the cached earliest expiry
 * has passed or the mega-event flag has changed, and it updates the countdown on every tick. It
 * stops once the provider has no events or the controller is no longer alive.
 */
namespace BB.Features.Badges
{
    using System;
    using BB.Assets;
    using CityEvents;
    using CityEvents.Models;
    using Controllers;
    using Common;
    using Monosyne.Renderers;
    using MonosyneExt.Actions;
    using MonosyneExt.Utils;
    using Postcard.Badges;
    using Postcard.Badges.Views;
    using Views;

    public abstract class RoomEventsBadgeControlleBase : ControllerBase
    {
        private const int UpdateInterval = 1000;
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly ICityEventsProvider _cityEventsProvider;
        /// <summary>
        /// This is the cached earliest expiry. It starts at 0, so the first tick always refills the
        /// models.
        /// </summary>
        private long _expirationTime;
        private bool _isMegaEvent;
        private IEventsInfoView _eventsInfoView;
        private IRoomEventBadgeView _badge;

        protected RoomEventsBadgeControlleBase(int cityId, IBadgeViewFactory badgeViewFactory, Func<int, ICityEventsProvider> cityEventsProviderFactory)
        {
            _badgeViewFactory = badgeViewFactory;
            _cityEventsProvider = cityEventsProviderFactory.Invoke(cityId);
        }
        
        private string EventBadgeText => _cityEventsProvider.HasMegaEvent
            ? BadgeConstants.MegaEventText
            : BadgeConstants.EventText;
        
        private EventBadgeStyle EventBadgeStyle => _cityEventsProvider.HasMegaEvent
            ? EventBadgeStyle.MegaEvent
            : EventBadgeStyle.Event;

        protected override void OnInitialize()
        {
            _eventsInfoView = CreateRoomEventsInfoView();

            _badge = _badgeViewFactory.CreateRoomEventBadge();
            _badge.Scale(Canvas, StretchMode.Outer, StretchDirection.Both);

            _eventsInfoView.AddBadge(_badge);
        }

        protected override void OnStart()
        {
            // Not awaited, and called before AddChild. The first pass of the loop runs
            // synchronously up to its first delay, so the models and the time are set before the
            // view is attached.
            UpdateEventsBadges();

            Canvas.AddChild(_eventsInfoView);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_eventsInfoView);
        }

        protected override void OnDispose()
        {
            _eventsInfoView.Dispose();
        }

        private async void UpdateEventsBadges()
        {
            while (IsControllerAlive && _cityEventsProvider.HasEvents)
            {
                // Example: if the cached expiry is 100 and now is 101, the models are refilled. If
                // the mega flag flips from false to true, they are refilled even before expiry.
                if (_expirationTime < Time.UnixTimestamp || _isMegaEvent != _cityEventsProvider.HasMegaEvent)
                {
                    FillEvents();

                    _isMegaEvent = _cityEventsProvider.HasMegaEvent;
                    // The flag and expiry are cached after FillEvents, so later ticks compare
                    // against the state that was just shown.
                    _expirationTime = _cityEventsProvider.GetMinExpirationTime();
                }

                // This can be negative if the new minimum expiry is already in the past.
                _eventsInfoView.SetTimeLeft(_expirationTime - Time.UnixTimestamp);

                await new DelayIntervalAction(UpdateInterval).StartActionAsync(Canvas.GetFramePulse(), StopToken);
            }
        }

        private void FillEvents()
        {
            var roomEvents = GetEventsWithBadges();

            _eventsInfoView.DataModel = new EventsInfoModel {Events = roomEvents};
            // The badge gets the same array as the info view, plus style and text chosen from the
            // current mega-event flag.
            _badge.DataModel = new EventBadgeModel {Events = roomEvents, BadgeStyle = EventBadgeStyle, BadgeText = EventBadgeText};
        }
        
        protected abstract IEventsInfoView CreateRoomEventsInfoView();
        protected abstract RoomEventModel[] GetEventsWithBadges();
    }
}
