/*
 * Updates the dock badge from a featured dock item DTO.
 */
using BB.Features.Pvp.FeaturedDock.Communication.Dtos;

namespace BB.Features.Pvp.FeaturedDock.Services
{
    internal interface IPvpFeatureDockBadgeProcessor
    {
        void Update(PvpFeatureDockItemDto item);
    }
}
