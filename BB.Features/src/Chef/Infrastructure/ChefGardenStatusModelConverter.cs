/*
 * Builds a garden status model from the server DTO and the response's server time. The
 * waiting-for-plant flag is true only when gardenState equals "waitingForPlant" exactly, case
 * included.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure
{
    internal static class ChefGardenStatusModelConverter
    {
        public static ChefGardenStatusModel Convert(ChefGardenStatusDto dto, DateTime serverTimeNow)
        {
            return new ChefGardenStatusModel(
                dto.isReadyForCollecting,
                dto.isReadyForWatering,
                dto.nextWateringTime,
                serverTimeNow,
                dto.shouldShowTutorialTooltips,
                dto.readyForCollectCount,
                dto.gardenState == "waitingForPlant",
                dto.impressions);
        }
    }
}
