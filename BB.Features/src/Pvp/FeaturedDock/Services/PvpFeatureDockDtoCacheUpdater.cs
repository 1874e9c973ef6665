/*
 * Adds the stored PvP dock item to the bingo collapsed dock's top items each time a featured-docks
 * DTO passes through. It does this only while that item exists and its timer is still in the
 * future.
 */
using System.Linq;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Dtos;
using BB.MonosyneExt;

namespace BB.Features.Pvp.FeaturedDock.Services
{
    internal class PvpFeatureDockDtoCacheUpdater : IFeaturedDocksDtoCacheUpdater
    {
        private readonly IPvpFeatureDockItemStorage _itemStorage;

        public PvpFeatureDockDtoCacheUpdater(IPvpFeatureDockItemStorage itemStorage)
        {
            _itemStorage = itemStorage;
        }

        public void Update(FeaturedDocksDto dto)
        {
            // The null-conditional chain skips everything when the DTO, its bingo section or the
            // collapsed dock is missing.
            if (dto?.bingo?.collapsed_dock != null)
            {
                var pvpItem = _itemStorage.Item;
                if (pvpItem != null && pvpItem.data.timer > Time.UnixTimestamp)
                {
                    // Builds a new array instead of mutating the old one. A null list becomes a
                    // one-element array.
                    dto.bingo.collapsed_dock.top_items = dto.bingo.collapsed_dock.top_items != null
                        ? dto.bingo.collapsed_dock.top_items.Append(pvpItem).ToArray()
                        : new[] {pvpItem};
                }
            }
        }
    }
}
