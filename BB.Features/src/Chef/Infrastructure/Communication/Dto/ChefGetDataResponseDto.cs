/*
 * Chef data reply that adds inflows and a featured dock item to the base response.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetDataResponseDto : ChefResponseDtoBase
    {
        public InflowDto[] inflows;
        public FeaturedDockTopItemDto featuredDockTopItem;
    }
}
