/*
 * Single-seed planting response with the updated spot, garden status and tutorial state. It
 * implements only INeedTimestamp and has no status fields.
 */
using System;
using BB.Features.Communication;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefPlantSeedResponseDto : INeedTimestamp
    {
        public ChefGardenSpotDto spot;
        public ChefGardenStatusDto gardenStatus;
        public int tutorialState;
        public DateTime Timestamp { get; set; }
    }
}
