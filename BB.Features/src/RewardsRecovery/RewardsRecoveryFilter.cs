/*
 * Filters reward DTOs from the recovery event, letting one through only when no stored reward of
 * the same type already has its recovery id.
 */
namespace BB.Features.RewardsRecovery
{
    using System.Linq;
    using BB.Features.Communication.Rewards.Dto;
    using BB.Features.Models.Rewards;
    using BB.Features.Rewards;

    internal class RewardsRecoveryFilter : RewardFilterBase
    {
        private readonly IRewardsRepository _rewardsRepository;
        public RewardsRecoveryFilter(IRewardsRepository rewardsRepository)
        {
            _rewardsRepository = rewardsRepository;
        }

        protected override bool CanMatch(RewardDto dto)
        {
            return dto.event_id == RewardEvent.Recovery;
        }

        protected override bool MatchInternal(RewardDto dto)
        {
            // When the repository has no rewards of this type, the result is true, because All
            // returns true on an empty sequence.
            return _rewardsRepository.Get(dto.type_id).All(r => r.Options?.RecoveryId != dto.options?.recovery_id);
        }
    }
}
