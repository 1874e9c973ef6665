/*
 * Scroll event requesting the map to move to a city, identified by its id and city type.
 */
using BB.Controllers;
using BB.Features.City.Models;

namespace BB.App.Map.Events
{
    public class ScrollToCityEvent : IMapScrollEvent
    {
        public readonly int CityId;
        public readonly CityType Type;

        public ScrollToCityEvent(int cityId, CityType type)
        {
            CityId = cityId;
            Type = type;
        }
    }
}
