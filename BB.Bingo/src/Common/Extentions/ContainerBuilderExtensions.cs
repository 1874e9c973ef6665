/*
 * Registers keyed implementations of an interface under a key built from a set id and a priority,
 * plus a resolver delegate that picks one of them at resolve time. RegisterByPriority stores each
 * implementation under that key. RegisterWithResolveByPriority asks IBingoRoomPriorityService for
 * the set's top priority and resolves the implementation with the matching key. Both go through
 * GetPriorityKey, so keys agree. A separate helper registers a BasicPromoProvider built from the
 * session and a city-events provider factory.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.RoomModules.RoundEvents.Common;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using Ioc;

namespace BB.Bingo.Common.Extentions
{
    public static class ContainerBuilderExtensions
    {
        public static void RegisterWithResolveByPriority<TInterface, TPriority>(this ContainerBuilder builder, string setId)
            where TPriority : IComparable
        {
            builder.RegisterDelegate<TInterface>(c =>
                {
                    var roomPriorityService = c.Resolve<IBingoRoomPriorityService>();
                    // The priority is read on every resolve, not at registration, so a change in
                    // the priority service shows up in the next resolve.
                    var priority = roomPriorityService.GetTopPriority<TPriority>(setId);
                    var key = GetPriorityKey(priority, setId);
                    // If nothing was registered under this set id and priority, resolution fails
                    // here.
                    return c.ResolveKeyed<TInterface>(key);
                });
        }

        public static void RegisterByPriority<TInterface, TInstance, TPriority>(this ContainerBuilder builder, string setId,
            TPriority priority)
            where TInstance : TInterface
            where TPriority : IComparable
        {
            var key = GetPriorityKey(priority, setId);
            builder.Register<TInterface, TInstance>().Keyed(key);
        }
        
        public static void RegisterBasicPromoProvider(this ContainerBuilder builder, RoomEventTypes eventType, PromoType promoType)
        {
            builder.RegisterDelegate(c => ResolveBasicEventPromoProvider(c, eventType, promoType));
        }

        private static IBingoRoomPromoProvider ResolveBasicEventPromoProvider(IContainer container, RoomEventTypes eventType, PromoType promoType)
        {
            var bingoSession = container.Resolve<IBingoSession>();
            var roomEventsProviderFactory = container.Resolve<Func<int, ICityEventsProvider>>();
           
            return new BasicPromoProvider(eventType, promoType, bingoSession, roomEventsProviderFactory);
        }

        private static string GetPriorityKey<TPriority>(TPriority priority, string setId)
        {
            // The priority's string form is appended after an underscore, e.g. set "promo" with
            // priority 3 gives "promo_3".
            return setId + "_" + priority;
        }
    }
}
