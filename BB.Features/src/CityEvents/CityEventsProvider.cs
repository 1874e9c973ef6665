/*
 * Answers questions about one city's active events by querying a shared repository on every call,
 * with nothing cached. Lookups by type and mode go straight to the repository.
 * GetActiveNonSilentEvents drops silent events and collapses mode-specific events so that each
 * event type adds at most one of them. The summary values and Has properties are rebuilt from that
 * collapsed list each time they are read.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.CityEvents.Models;
using BB.Utils;

namespace BB.Features.CityEvents
{
    internal class CityEventsProvider : ICityEventsProvider
    {
        public CityEventsProvider(int cityId, ICityEventsRepository cityEventsRepository)
        {
            _cityId = cityId;
            _cityEventsRepository = cityEventsRepository;
        }

        public bool CheckEventExist(RoomEventTypes type)
        {
            return GetEvents(type).Any();
        }

        public bool CheckEventExistForMode(RoomEventTypes type, int modeId)
        {
            return GetCityEventsForMode(type, modeId).Any();
        }

        public bool TryGetPriorityEvent(RoomEventTypes type, out RoomEventModel roomEvent)
        {
            if (CheckEventExist(type))
            {
                // Priority means the highest EventId. The existence check before it keeps MaxBy
                // from being handed an empty sequence.
                roomEvent = GetEvents(type).MaxBy(e => e.EventId);
                return true;
            }

            roomEvent = null;
            return false;
        }

        public bool TryGetPriorityEventForMode(RoomEventTypes type, int modeId, out RoomEventModel roomEvent)
        {
            if (CheckEventExistForMode(type, modeId))
            {
                // This applies the same highest-EventId rule, but only to events whose ModeId
                // equals modeId.
                roomEvent = GetCityEventsForMode(type, modeId).MaxBy(e => e.EventId);
                return true;
            }

            roomEvent = null;
            return false;
        }

        public IEnumerable<RoomEventModel> GetActiveNonSilentFeatureEvents()
        {
            // Feature events are the non-silent, collapsed events with promo events removed.
            return GetActiveNonSilentEvents()
                .Where(e => !e.IsPromo);
        }

        public IEnumerable<RoomEventModel> GetActiveNonSilentEvents()
        {
            // events keeps mode-less events (ModeId <= 0) as they are, while modesEvents keeps one
            // event per event type and mode id pair.
            var events = new List<RoomEventModel>();
            var modesEvents = new Dictionary<RoomEventTypes, Dictionary<int, RoomEventModel>>();
            var activeEvents = _cityEventsRepository.GetActive(_cityId).Where(e => !e.IsSilent);
            
            foreach (var roomEvent in activeEvents)
            {
                if (roomEvent.ModeId > 0)
                {
                    if(!modesEvents.ContainsKey(roomEvent.BlitzEventType))
                    {
                        modesEvents[roomEvent.BlitzEventType] = new Dictionary<int, RoomEventModel>();
                    }

                    // For a repeated type and mode pair, the later StartTime wins, and on equal
                    // start times the first one seen stays. For example, starts of 100 then 200
                    // for mode 3 keep the 200 one.
                    if (!modesEvents[roomEvent.BlitzEventType].ContainsKey(roomEvent.ModeId)
                        || roomEvent.StartTime > modesEvents[roomEvent.BlitzEventType][roomEvent.ModeId].StartTime)
                    {
                        modesEvents[roomEvent.BlitzEventType][roomEvent.ModeId] = roomEvent;
                    }
                }
                else
                {
                    events.Add(roomEvent);
                }
            }

            // The merged mode events, at most one per event type, are appended after all mode-less
            // events.
            events.AddRange(GetMergedModeEvents(modesEvents));

            return events;
        }

        /// <summary>
        /// An inner dictionary is only created right before an event is stored in it, so it is
        /// never empty and the yielded result is never null.
        /// </summary>
        private static IEnumerable<RoomEventModel> GetMergedModeEvents(
            Dictionary<RoomEventTypes, Dictionary<int, RoomEventModel>> modesEvents)
        {
            foreach (var modeEventsPair in modesEvents)
            {
                RoomEventModel result = null;

                foreach (var roomEvent in modeEventsPair.Value.Values)
                {
                    // A current pick with EndTime 0 is always replaced; otherwise the smaller
                    // EndTime wins. For example, end times 0, 500, 300 go 0 → 500 → 300.
                    if (result == null || result.EndTime == 0 || result.EndTime > roomEvent.EndTime)
                    {
                        result = roomEvent;
                    }
                }

                yield return result;
            }
        }

        public IEnumerable<RoomEventModel> GetActiveEvents()
        {
            // Unlike the non-silent listings, this includes silent events and doesn't collapse
            // per-mode duplicates.
            return _cityEventsRepository.GetActive(_cityId);
        }

        public long GetMinExpirationTime()
        {
            var cityEvents = GetActiveNonSilentEvents().ToArray();
            // Returns -1 when there are no non-silent events, otherwise the earliest EndTime among
            // the collapsed events.
            return cityEvents.Length > 0 ? cityEvents.Min(e => e.EndTime) : -1;
        }

        public long GetNewestStartDate()
        {
            var cityEvents = GetActiveNonSilentEvents().ToArray();
            // Returns -1 when there are no non-silent events, otherwise the latest StartTime among
            // the collapsed events.
            return cityEvents.Length > 0 ? cityEvents.Max(e => e.StartTime) : -1;
        }
        
        public IEnumerable<RoomEventModel> GetModeSectionPromoEvents()
        {
            // This is built from all active events, so silent events are included.
            return GetActiveEvents()
                .Where(e => e.IsModeSectionPromo);
        }

        public IEnumerable<RoomEventModel> GetEvents(RoomEventTypes type)
        {
            return _cityEventsRepository.GetActive(_cityId, type);
        }
        
        public IEnumerable<RoomEventModel> GetCityEventsForMode(RoomEventTypes type, int modeId)
        {
            return _cityEventsRepository.GetActive(_cityId, type)
                .Where(e => e.ModeId == modeId);
        }
        
        /// <summary>
        /// True when two or more collapsed non-silent events are active.
        /// </summary>
        public bool HasMegaEvent => GetActiveNonSilentEvents().Count() > 1;
        public bool HasEvents => GetActiveNonSilentEvents().Any();
        public bool HasFeatureEvents => GetActiveNonSilentFeatureEvents().Any();

        private readonly int _cityId;
        private readonly ICityEventsRepository _cityEventsRepository;
    }
}
