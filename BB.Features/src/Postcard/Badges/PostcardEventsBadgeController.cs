/*
 * Postcard version of the room events badge, giving the base class a postcard events info view and
 * the list of events to badge. The city id from PostcardBadgeParameters selects its own events
 * provider and city facade, the same id the base receives.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.Badges;
using BB.Features.Badges.Common;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.Postcard.Badges.Views;
using BB.Features.Views;

namespace BB.Features.Postcard.Badges
{
    internal class PostcardEventsBadgeController : RoomEventsBadgeControlleBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly Features.City.ICityFacade _cityFacade;

        public PostcardEventsBadgeController(
            PostcardBadgeParameters parameters,
            IUiFactory uiFactory,
            IBadgeViewFactory badgeViewFactory,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            Func<int, Features.City.ICityFacade> cityFacadeFactory)
            : base(parameters.CityId, badgeViewFactory, cityEventsProviderFactory)
        {
            _uiFactory = uiFactory;
            _cityEventsProvider = cityEventsProviderFactory(parameters.CityId);
            _cityFacade = cityFacadeFactory(parameters.CityId);
        }

        protected override IEventsInfoView CreateRoomEventsInfoView()
        {
            var roomEventsInfoView
                = _uiFactory.Create<IPostcardEventsInfoView>(true);
            // Cities that support stars animate the info panel horizontally and others vertically.
            // The axis must be set before the view shows any of its states.
            var animationAxis = _cityFacade.SupportsStars
                                    ? AnimationAxis.Horizontal
                                    : AnimationAxis.Vertical;
            roomEventsInfoView.SetAnimationAxis(animationAxis);
            return roomEventsInfoView;
        }

        protected override RoomEventModel[] GetEventsWithBadges()
        {
            // Only active, non-silent events are badged, and ToArray takes a snapshot at call
            // time.
            return _cityEventsProvider.GetActiveNonSilentEvents().ToArray();
        }
    }
}
