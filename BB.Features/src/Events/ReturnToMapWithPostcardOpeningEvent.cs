/*
 * An event carrying two city ids, the current one and the next one, set once in the constructor
 * and readonly afterwards.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class ReturnToMapWithPostcardOpeningEvent : IEvent
    {
        public readonly int CurrentCityId;
        public readonly int NextCityId;
        
        public ReturnToMapWithPostcardOpeningEvent(int currentCityId, int nextCityId)
        {
            CurrentCityId = currentCityId;
            NextCityId = nextCityId;
        }
    }
}
