/*
 * Watering-state response: status fields plus the watering timers, with a settable Timestamp for
 * INeedTimestamp.
 */
using System;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefGetGardenWateringResponseDto : ChefStatusResponseDtoBase, INeedTimestamp
    {
        public ChefGardenWateringDto watering;
        public DateTime Timestamp { get; set; }
    }
}
