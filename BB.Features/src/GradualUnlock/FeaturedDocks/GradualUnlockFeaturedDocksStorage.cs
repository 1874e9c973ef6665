/*
 * Holds the collapsed-dock items array that the collapsed-items updater saves before it trims the
 * DTO.
 */
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockFeaturedDocksStorage : IGradualUnlockFeaturedDocksStorage
    {
        public ItemDto[] CollapsedDockItems { get; set; }
    }
}
