/*
 * Container for a plain array of rewards.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class RewardsDto
    {
        public RewardDto[] rewards;
    }
}
