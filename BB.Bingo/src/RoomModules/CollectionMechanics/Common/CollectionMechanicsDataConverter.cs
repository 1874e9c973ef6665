/*
 * Converts the server collections DTO into the info and summary models that
 * CollectionMechanicsInfoProvider stores. The info model gets the skin name and the
 * rack-visibility flag. The summary model gets one reward entry per tier, with each reward passed
 * through the shared reward converter.
 */
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
    internal class CollectionMechanicsDataConverter : ICollectionMechanicsDataConverter
    {
        private readonly IRewardConverter _rewardConverter;

        public CollectionMechanicsDataConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }
        
        public CollectionMechanicsInfoModel ToInfoModel(CollectionMechanicsDto dto)
        {
            // A missing settings block counts as the rack not being shown.
            var isCollectionRackShowed = dto.settings != null && dto.settings.isCollectionRackShowed;
            
            return new CollectionMechanicsInfoModel(
                dto.skinName,
                new CollectionMechanicsSettings(isCollectionRackShowed));
        }
        
        public CollectionMechanicsSummaryModel ToSummaryModel(CollectionMechanicsDto dto)
        {
            // Null or empty tier rewards give a summary with zero entries, never null, so reward
            // lookups simply find nothing.
            if (!dto.tiersRewards.IsNullOrEmpty())
            {
                return new CollectionMechanicsSummaryModel(
                    dto.tiersRewards.SelectArray(ToTierRewardsModel));
            }

            return CreateEmptySummaryModel();
        }
        
        private static CollectionMechanicsSummaryModel CreateEmptySummaryModel()
            => new CollectionMechanicsSummaryModel(new CollectionMechanicsTierRewardsModel[0]);

        private CollectionMechanicsTierRewardsModel ToTierRewardsModel(
            CollectionMechanicsTierRewardsDto dto)
        {
            // Each DTO reward is converted individually, keeping its order in the resulting array.
            return new CollectionMechanicsTierRewardsModel(
                achievementId: dto.achievementId,
                rewards: dto.rewards.SelectArray(r => _rewardConverter.Convert(r)));
        }
    }
}
