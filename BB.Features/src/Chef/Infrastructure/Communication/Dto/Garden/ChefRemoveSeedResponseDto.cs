/*
 * Seed removal response: the updated spot and garden status, with status fields and a settable
 * Timestamp for INeedTimestamp.
 */
using System;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefRemoveSeedResponseDto : ChefStatusResponseDtoBase, INeedTimestamp
    {
        public ChefGardenSpotDto spot;
        public ChefGardenStatusDto gardenStatus;
        public DateTime Timestamp { get; set; }
    }
}
