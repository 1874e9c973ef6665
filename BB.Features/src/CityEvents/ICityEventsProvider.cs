/*
 * Declares read access to room events. Flags report mega, any and feature events, and existence
 * and priority lookups work by event type, optionally for a mode id. It also lists events by type,
 * mode promos and active or active non-silent ones, and gives the minimum expiration time and
 * newest start date as longs.
 */
using System.Collections.Generic;
using BB.Features.CityEvents.Models;

namespace BB.Features.CityEvents
{
    public interface ICityEventsProvider
    {
        bool HasMegaEvent { get; }
        bool HasEvents { get; }
        bool HasFeatureEvents { get; }

        bool CheckEventExist(RoomEventTypes type);

        bool CheckEventExistForMode(RoomEventTypes type, int modeId);

        bool TryGetPriorityEvent(RoomEventTypes type, out RoomEventModel roomEvent);

        bool TryGetPriorityEventForMode(RoomEventTypes type, int modeId, out RoomEventModel roomEvent);

        IEnumerable<RoomEventModel> GetEvents(RoomEventTypes type);

        IEnumerable<RoomEventModel> GetModeSectionPromoEvents();

        IEnumerable<RoomEventModel> GetActiveNonSilentEvents();

        IEnumerable<RoomEventModel> GetActiveNonSilentFeatureEvents();

        IEnumerable<RoomEventModel> GetActiveEvents();
        
        long GetMinExpirationTime();
        long GetNewestStartDate();
    }
}
