/*
 * One completed milestone as sent on the wire: id, optional unlocked arena id, skin rewards and
 * processed rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpCompletedMilestoneDto
    {
        public int id;
        public int? unlockedArenaId;
        public RewardDto[] rewardSkins;
        public RewardDto[] processedRewards;
    }
}
