/*
 * Data the room event badge shows: its events, a style and the caption text.
 */
namespace BB.Features.Badges
{
    using CityEvents.Models;
    using Postcard.Badges;

    public class EventBadgeModel
    {
        public RoomEventModel[] Events;
        public EventBadgeStyle BadgeStyle;
        public string BadgeText;
    }
}
