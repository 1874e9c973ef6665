/*
 * Reply to accepting an ingredient request: restaurant id, sent flag and featured dock item.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefAcceptIngredientRequestResponseDto
    {
        public FeaturedDockTopItemDto featuredDockTopItem;
        public int restaurantId;
        public bool isIngredientWasSent;
    }
}
