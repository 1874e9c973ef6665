/*
 * Old and current reward arrays.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class TriviaTierRewardsPackDto
    {
        public RewardDto[] oldRewards;
        public RewardDto[] currentRewards;
    }
}
