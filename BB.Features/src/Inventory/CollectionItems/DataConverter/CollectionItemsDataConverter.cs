/*
 * Turns the rewards response DTO into models. Each tier DTO becomes a
 * CollectionItemsTierRewardsModel holding its achievement id and its rewards, and each reward is
 * converted by the injected IRewardConverter.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Inventory.CollectionItems.Communication.Dto;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Features.Inventory.CollectionItems.DataConverter
{
    internal class CollectionItemsDataConverter : ICollectionItemsDataConverter
    {
        private readonly IRewardConverter _rewardConverter;

        public CollectionItemsDataConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }
        
        public CollectionItemsGetTiersRewardsResultModel ToTiersRewardsResultModel(CollectionItemsGetRewardsResponseDto dto)
        {
            return new CollectionItemsGetTiersRewardsResultModel(dto.tiersRewards.SelectArray(ToTierRewardsModel));
        }

        private CollectionItemsTierRewardsModel ToTierRewardsModel(CollectionItemsTierRewardsResponseDto dto)
        {
            // Each tier is converted on its own: the achievement id is copied as is, and every
            // RewardDto goes through _rewardConverter.Convert.
            return new CollectionItemsTierRewardsModel(dto.achievementId, dto.rewards.SelectArray((RewardDto r) => _rewardConverter.Convert(r)));
        }
    }
}
