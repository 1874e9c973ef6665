/*
 * Feeds the room events badge base class with an info view and the list of city events that get
 * badges, for the city of the current bingo session. The base class gets the city id and the
 * provider factory, while this class keeps its own provider for that city to pick out active
 * feature events. It also creates info views through the injected factory.
 */
using System;
using BB.Features.Badges;
using BB.Features.Badges.Common;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.Postcard.Badges.Views;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using System.Linq;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    [UsedImplicitly]
    internal class FeatureEventsBadgeController : RoomEventsBadgeControlleBase
    {
        private readonly IEventsInfoViewsFactory _eventsInfoViewsFactory;
        private readonly ICityEventsProvider _cityEventsProvider;
        
        /// <summary>
        /// The city id is read from the session only here, so both providers stay bound to the city
        /// current at construction.
        /// </summary>
        public FeatureEventsBadgeController(
            IBadgeViewFactory badgeViewFactory,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            IBingoSession bingoSession,
            IEventsInfoViewsFactory eventsInfoViewsFactory) 
            : base(bingoSession.City.Id, badgeViewFactory, cityEventsProviderFactory)
        {
            _eventsInfoViewsFactory = eventsInfoViewsFactory;
            // A separate provider is made for the same city as the one passed to the base class,
            // and it serves GetEventsWithBadges.
            _cityEventsProvider = cityEventsProviderFactory.Invoke(bingoSession.City.Id);
        }

        protected override IEventsInfoView CreateRoomEventsInfoView()
        {
            return _eventsInfoViewsFactory.Create();
        }

        /// <summary>
        /// ToArray copies the sequence, so the base class gets a fixed array rather than a lazy
        /// query.
        /// </summary>
        protected override RoomEventModel[] GetEventsWithBadges()
        {
            // Silent events are excluded, so they never get a badge.
            return _cityEventsProvider.GetActiveNonSilentFeatureEvents().ToArray();
        }
    }
}
