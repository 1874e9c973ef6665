/*
 * Converts the shared PvP updated-data DTO into the featured dock item DTO.
 */
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.FeaturedDock.Communication.Dtos;

namespace BB.Features.Pvp.FeaturedDock.Communication.Converters
{
    internal interface IPvpFeatureDockItemConverter
    {
        PvpFeatureDockItemDto Convert(PvpUpdatedDataDto updatedDataDto);
    }
}
