/*
 * Holds the latest PvP dock item for the cache updater.
 */
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.Pvp.FeaturedDock.Services
{
    internal class PvpFeatureDockItemStorage : IPvpFeatureDockItemStorage
    {
        public ItemDto Item { get; set; }
    }
}
