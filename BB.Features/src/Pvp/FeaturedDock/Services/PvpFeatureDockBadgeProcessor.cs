/*
 * Copies a PvP dock item's badge fields into the shared featured-docks badge repository, keyed by
 * the item's parsed type and its id. Only the badge type, the counter and the available item type
 * come from the item. The remaining model fields are passed as null, and the badge state is fixed
 * at Default.
 */
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Pvp.FeaturedDock.Communication.Dtos;
using CardInfo = BB.Features.FeaturedDocks.Models.CardInfo;

namespace BB.Features.Pvp.FeaturedDock.Services
{
    internal class PvpFeatureDockBadgeProcessor : IPvpFeatureDockBadgeProcessor
    {
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        public PvpFeatureDockBadgeProcessor(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public void Update(PvpFeatureDockItemDto item)
        {
            // The type string, "pvp" when built by the converter, is parsed into the dock's
            // ItemType so the repository key matches other dock items.
            ItemType itemType = item.type.ToItemType();
            var data = new FeaturedDocksDataModel(
                CardInfo.ToBadgeType(item.data.flag_type),
                item.data.new_count,
                item.data.available_item_type,
                null,
                null,
                null,
                CardInfo.BadgeState.Default,
                null,
                null,
                null);
            _featuredDocksBadgeDataRepository.Update(itemType, item.id, data);
        }
    }
}
