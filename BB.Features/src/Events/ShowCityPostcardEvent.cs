/*
 * A postcard event for one city, with an optional auto-load flag and callback. The one-argument
 * constructor leaves AutoLoad false and CallbackEvent null. The three-argument constructor chains
 * to it to set CityId, then sets both.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class ShowCityPostcardEvent : IShowCityPostcardEvent
    {
        public readonly IAsyncEvent CallbackEvent;
        public int CityId { get; }
        public bool AutoLoad { get; }

        public ShowCityPostcardEvent(int cityId)
        {
            CityId = cityId;
        }
        
        public ShowCityPostcardEvent(int cityId, bool autoLoad, IAsyncEvent callbackEvent) : this(cityId)
        {
            AutoLoad = autoLoad;
            CallbackEvent = callbackEvent;
        }
    }
}
