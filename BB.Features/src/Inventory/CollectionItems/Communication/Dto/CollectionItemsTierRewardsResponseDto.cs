/*
 * One tier in the rewards response: its achievement id and its reward list.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Inventory.CollectionItems.Communication.Dto
{
    public class CollectionItemsTierRewardsResponseDto
    {
        public int achievementId;
        public RewardDto[] rewards;
    }
}
