/*
 * Turns the first active city event of a configured event type into a promo of a configured promo
 * type. The city events provider is created once in the constructor, from the session's city id at
 * that moment, and every TryGetPromo call queries that same provider.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Promo;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using System;
using System.Linq;

namespace BB.Bingo.RoomModules.RoundEvents.Common
{
    public class BasicPromoProvider : IBingoRoomPromoProvider
    {
        private readonly RoomEventTypes _eventType;
        private readonly PromoType _promoType;
        private readonly ICityEventsProvider _cityEventsProvider;

        public BasicPromoProvider(RoomEventTypes eventType, PromoType promoType, IBingoSession bingoSession,
            Func<int, ICityEventsProvider> cityEventsProviderFactory)
        {
            _eventType = eventType;
            _promoType = promoType;
            _cityEventsProvider = cityEventsProviderFactory.Invoke(bingoSession.City.Id);
        }

        public bool TryGetPromo(out IPromo promo)
        {
            // If several active events share the type, only the first is used. If none match,
            // promo is null and the method returns false.
            var roomEventModel = _cityEventsProvider.GetActiveEvents().FirstOrDefault(e => e.BlitzEventType == _eventType);

            if (roomEventModel != null)
            {
                promo = new BasicPromo(_promoType, roomEventModel);
                
                return true;
            }

            promo = null;

            return false;
        }
    }
}
