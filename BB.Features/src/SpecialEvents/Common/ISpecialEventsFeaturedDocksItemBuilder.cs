/*
 * Fluent builder for a featured-docks Item. Each With method returns a builder so badges can be
 * chained, and Build finishes the item with an end time, a resource path and an optional sub type
 * id.
 */
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;

namespace BB.Features.SpecialEvents.Common
{
    public interface ISpecialEventsFeaturedDocksItemBuilder
    {
        ISpecialEventsFeaturedDocksItemBuilder WithBadge(BadgeType badgeType);

        ISpecialEventsFeaturedDocksItemBuilder WithTimerBadge(System.DateTime endTime);

        /// <summary>
        /// The counter, current mission, progress bar and additional item type values are nullable
        /// ints, so callers may pass null.
        /// </summary>
        ISpecialEventsFeaturedDocksItemBuilder WithCounterBadge(int? counter);

        ISpecialEventsFeaturedDocksItemBuilder WithAvailableItemBadge(
            int? additionalItemType,
            System.DateTime endTime);

        ISpecialEventsFeaturedDocksItemBuilder WithLevelAvailableBadge(bool isLevelAvailable);

        ISpecialEventsFeaturedDocksItemBuilder WithCurrentMissionBadge(int? currentMission);

        ISpecialEventsFeaturedDocksItemBuilder WithProgressBarBadge(
            int? progressBar,
            BadgeState badgeState);

        /// <summary>
        /// TData must be a reference type because of the class constraint.
        /// </summary>
        ISpecialEventsFeaturedDocksItemBuilder WithDataBadge<TData>(TData model) where TData : class;

        /// <summary>
        /// subTypeId defaults to 0 when it is left out.
        /// </summary>
        Item Build(System.DateTime endTime, string resourcePath, int subTypeId = 0);
    }
}
