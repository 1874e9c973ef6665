/*
 * A reward at an integer position, tagged by an integer reward type alongside the reward itself.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightningMiniGameRewardsDto
    {
        public int position;
        public int rewardType;
        public RewardDto reward;
    }
}
