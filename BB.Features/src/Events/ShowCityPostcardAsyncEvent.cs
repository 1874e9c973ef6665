/*
 * An async postcard event for one city. AutoLoad is always false, and CityId is get-only.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class ShowCityPostcardAsyncEvent : AsyncEvent, IShowCityPostcardEvent
    {
        public ShowCityPostcardAsyncEvent(int cityId)
        {
            CityId = cityId;
        }
        
        public int CityId { get; }
        public bool AutoLoad => false;
    }
}
