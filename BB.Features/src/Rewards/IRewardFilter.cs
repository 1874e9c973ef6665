/*
 * Tests whether a reward DTO matches and returns a bool.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Rewards
{
    internal interface IRewardFilter
    {
        bool Match(RewardDto dto);
    }
}
