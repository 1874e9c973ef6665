/*
 * Multi-spot planting response: the updated spots, garden status and tutorial state, plus status
 * fields and a settable Timestamp.
 */
using System;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefPlantSeedsResponseDto : ChefStatusResponseDtoBase, INeedTimestamp
    {
        public ChefGardenSpotDto[] spots;
        public ChefGardenStatusDto gardenStatus;
        public int tutorialState;
        public DateTime Timestamp { get; set; }
    }
}
