using System.Linq;
using BB.Features.CityEvents.Models;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// Badge carrying the room events of a city card; equality compares the events in order.
    /// </summary>
    public class EventBadge : Badge
    {
        public readonly RoomEventModel[] Models;

        public EventBadge(CardInfo.BadgeType type, RoomEventModel[] models)
            : base(type)
        {
            Models = models;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() * 397 ^ (Models != null ? Models.Length : 0);
        }

        protected override bool EqualsInternal(object obj)
        {
            return base.EqualsInternal(obj)
                && obj is EventBadge badge
                && (Models == badge.Models || Models != null && badge.Models != null && Models.SequenceEqual(badge.Models));
        }
    }
}
