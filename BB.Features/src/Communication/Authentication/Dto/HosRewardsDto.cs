/*
 * Groups a current reward array with an old one so both sets can be read side by side.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class HosRewardsDto
    {
        public RewardDto[] currentRewards;
        public RewardDto[] oldRewards;
    }
}
