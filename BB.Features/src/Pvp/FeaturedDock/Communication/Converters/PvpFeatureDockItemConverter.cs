/*
 * Turns a PvP updated-data message into a featured-dock item of type "pvp". The item carries the
 * message id and a data block built from the message's timer, theme, ticket and arena fields.
 */
using System;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.FeaturedDock.Communication.Dtos;

namespace BB.Features.Pvp.FeaturedDock.Communication.Converters
{
    internal class PvpFeatureDockItemConverter : IPvpFeatureDockItemConverter
    {
        public PvpFeatureDockItemDto Convert(PvpUpdatedDataDto updatedDataDto)
        {
            return new PvpFeatureDockItemDto
            {
                id = updatedDataDto.id,
                type = "pvp",
                data = CreateDataDto(updatedDataDto)
            };
        }

        private static DataDto CreateDataDto(PvpUpdatedDataDto updatedDataDto)
        {
            return new DataDto
            {
                timer = Time.UnixTimestamp + updatedDataDto.timeToFinishSec,
                theme_name = updatedDataDto.themeName,
                new_count = updatedDataDto.ticketsCount,
                available_item_type = updatedDataDto.maxAvailableArena
            };
        }
    }
}
