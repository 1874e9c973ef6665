using BB.Features.CollectionPass.Common.Communication.Dto;
using BB.Features.CollectionPass.Common.Models;
using BB.Features.Communication.Authentication;
using BB.Features.Models.Rewards;

namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassDataConverter
    {
        /// <summary>
        /// Converts <see cref="RewardModel"/> to <see cref="CollectionPassModel"/>
        /// </summary>
        /// <param name="rewardModel">Reward model</param>
        /// <returns>Converted CollectionPassModel</returns>
        CollectionPassModel ToCollectionPassModel(RewardModel rewardModel);
        
        /// <summary>
        /// Converts <see cref="CollectionPassItemDto"/> to <see cref="CollectionPassModel"/>
        /// </summary>
        /// <param name="dto">CollectionPassItemDto</param>
        /// <returns>Converted CollectionPassModel</returns>
        CollectionPassModel ToCollectionPassModel(CollectionPassItemDto dto);
        
        /// <summary>
        /// Converts <see cref="CollectionPassDataResponseDto"/> to <see cref="ApplyCollectionPassResultModel"/>
        /// </summary>
        /// <param name="dto">Response dto</param>
        /// <returns>Converted ApplyCollectionPassResultModel</returns>
        ApplyCollectionPassResultModel ToApplyCollectionPassResultModel(CollectionPassDataResponseDto dto);
    }
}
