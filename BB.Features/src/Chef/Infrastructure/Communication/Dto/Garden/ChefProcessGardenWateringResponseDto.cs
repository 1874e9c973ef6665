/*
 * Watering processing response: new watering timers, the spots and the garden status, with status
 * fields and a settable Timestamp for INeedTimestamp.
 */
using System;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefProcessGardenWateringResponseDto : ChefStatusResponseDtoBase, INeedTimestamp
    {
        public ChefGardenWateringDto watering;
        public ChefGardenSpotDto[] spots;
        public ChefGardenStatusDto gardenStatus;
        public DateTime Timestamp { get; set; }
    }
}
