/*
 * Carries the events that the events-info view lists. The room events badge controller fills it.
 */
namespace BB.Features.Badges
{
    using CityEvents.Models;

    public class EventsInfoModel
    {
        public RoomEventModel[] Events;
    }
}
