/*
 * Server data on reaching a level: an animation flag and the rewards granted, held in
 * RoundRewardsDto.reach_level_info.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.EndRound.Dto
{
    public class ReachLevelInfoDto
    {
        public bool needShowAnimation;
        public RewardDto[] rewards;
    }
}
