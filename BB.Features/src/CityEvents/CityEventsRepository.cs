/*
 * Keeps the in-memory events of all cities in one list, using the list itself as the lock. Writes
 * change the contents and re-sort with RoomEventModel.Comparer inside the lock. Reads copy a
 * snapshot array under the lock and filter it afterwards, so callers never enumerate the live
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.CityEvents.Models;

namespace BB.Features.CityEvents
{
    internal class CityEventsRepository : ICityEventsRepository
    {
        public void Set(RoomEventModel[] events)
        {
            lock (_events)
            {
                _events.Clear();
                _events.AddRange(events);
                _events.Sort(RoomEventModel.Comparer);
            }
        }
        
        public void RemoveAndUpdate(int[] cityIds, RoomEventModel[] events)
        {
            var eventIds = events.Select(x => x.EventId).Distinct().ToArray();
            lock (_events)
            {
                // Removes every event of the listed cities and any event whose id reappears in the
                // update, so incoming events replace old ones instead of duplicating them. Other
                // cities keep their remaining events.
                _events.RemoveAll(x => cityIds.Contains(x.CityId) || eventIds.Contains(x.EventId));
                _events.AddRange(events);
                _events.Sort(RoomEventModel.Comparer);
            }
        }

        public IEnumerable<int> GetEventsCityIds()
        {
            return GetAll().Select(m => m.CityId).Distinct();
        }

        public IEnumerable<RoomEventModel> GetActive(int cityId)
        {
            return GetAll()
                .Where(x => x.CityId == cityId && x.IsActive);
        }

        public IEnumerable<RoomEventModel> GetActive(int cityId, RoomEventTypes eventType)
        {
            return GetAll()
                .Where(x => x.CityId == cityId && x.BlitzEventType == eventType && x.IsActive);
        }

        public RoomEventModel[] GetAll()
        {
            lock (_events)
            {
                return _events.ToArray();
            }
        }

        private readonly List<RoomEventModel> _events = new List<RoomEventModel>();
    }
}
