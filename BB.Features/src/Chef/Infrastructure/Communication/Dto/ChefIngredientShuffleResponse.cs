/*
 * Ingredient shuffle reply: the featured status, the staged chest uuid, the amount left, and a
 * single reward.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefIngredientShuffleResponse : ChefFeaturedStatusResponseDtoBase
    {
        public string stagedChestUuid;
        public int leftAmount;
        public RewardDto reward;
    }
}
