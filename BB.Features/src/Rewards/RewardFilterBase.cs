/*
 * Base for reward filters: a filter rejects only DTOs it applies to, and all others pass.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Rewards
{
    internal abstract class RewardFilterBase : IRewardFilter
    {
        public bool Match(RewardDto dto) => !CanMatch(dto) || MatchInternal(dto);

        protected abstract bool CanMatch(RewardDto dto);
        protected abstract bool MatchInternal(RewardDto dto);
    }
}
