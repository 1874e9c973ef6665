/*
 * Orders room events by start time and breaks ties by event id, so events that start together
 * still sort in a fixed order.
 */
using System.Collections.Generic;
using BB.Features.CityEvents.Models;

namespace BB.Features.CityEvents.Common
{
    public class RoomEventComparer : IComparer<RoomEventModel>
    {
        public int Compare(RoomEventModel x, RoomEventModel y)
        {
            int timeCompare = x.StartTime.CompareTo(y.StartTime);
            
            return timeCompare == 0 ? x.EventId.CompareTo(y.EventId) : timeCompare;
        }
    }    
}
