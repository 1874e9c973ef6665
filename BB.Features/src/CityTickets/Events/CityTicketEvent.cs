/*
 * Bubbling event raised when the player picks Play now on a city ticket popup, carrying that
 * city's id and type.
 */
using BB.Controllers;
using BB.Features.City.Models;

namespace BB.Features.CityTickets.Events
{
    public class CityTicketEvent : IEvent
    {
        public readonly int CityId;
        public readonly CityType Type;

        public CityTicketEvent(int cityId, CityType type)
        {
            CityId = cityId;
            Type = type;
        }
    }
}
