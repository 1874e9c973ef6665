/*
 * Pairs a mode id with current and old reward arrays; an array missing from the JSON stays null.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class HosMaxRewardsDto
    {
        public int modeId;
        public RewardDto[] currentRewards;
        public RewardDto[] oldRewards;
    }
}
