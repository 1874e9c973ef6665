/*
 * Pass usage data from the server: the used pass id, its collection reward and the
 * complete-collection rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.CollectionPass.Common.Communication.Dto
{
    public class CollectionPassUseDto
    {
        public string collectionPassId;
        public RewardDto collectionReward;
        
        public RewardDto[] completeCollectionRewards;
    }
}
