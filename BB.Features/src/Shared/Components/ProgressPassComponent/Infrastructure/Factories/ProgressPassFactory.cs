/*
 * Builds progress pass domain objects from raw values and converts reward DTOs to reward models
 * with the injected converter. A milestone's state is not given by the caller. It is derived by
 * comparing the milestone's number with the active round number.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Factory;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Utils;

namespace BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Factories
{
    internal class ProgressPassFactory : IProgressPassFactory
    {
        private readonly IRewardConverter _rewardConverter;

        public ProgressPassFactory(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }

        public ProgressPass CreateProgressPass(
            ProgressPassMilestone[] milestones,
            ProgressPassProgress progress,
            bool autoOpen)
        {
            return new ProgressPass(milestones, progress, autoOpen);
        }

        public ProgressPassProgress CreateProgressPassProgress(int activeLevelAttempt,
            int activeRoundNumber,
            int activeRoundValue,
            int activeRoundGoal,
            int? activeTierNumber)
        {
            return new ProgressPassProgress(activeLevelAttempt, activeRoundNumber, activeRoundValue, activeRoundGoal, activeTierNumber);
        }

        /// <summary>
        /// maxRoundNumber becomes the milestone's FinalNumber, so IsLast is true only for the round
        /// whose number equals it.
        /// </summary>
        public ProgressPassMilestone CreateProgressPassMilestone(int activeRoundNumber, int maxRoundNumber, int roundNumber, RewardDto[] rewardViews)
        {
            var milestoneState = GetMilestoneState(activeRoundNumber, roundNumber);

            // Each reward DTO is converted by _rewardConverter.Convert, keeping the original
            // order.
            return new ProgressPassMilestone(roundNumber, maxRoundNumber, milestoneState, rewardViews.SelectArray<RewardDto, RewardModel>(_rewardConverter.Convert));
        }

        /// <summary>
        /// Example: with active round 3, rounds 1 and 2 are Completed, 3 is Active and 4 or higher
        /// are Inactive. If the active number exceeds every round, all are Completed and none is
        /// Active, so ProgressPass.CompleteActiveRound would throw. If it is below every round, all
        /// are Inactive.
        /// </summary>
        private static ProgressPassMilestoneState GetMilestoneState(int activeMilestoneNumber, int milestoneNumberToCompare)
        {
            var state = ProgressPassMilestoneState.Inactive;
            if (milestoneNumberToCompare < activeMilestoneNumber)
            {
                state = ProgressPassMilestoneState.Completed;
            }
            else if (milestoneNumberToCompare == activeMilestoneNumber)
            {
                state = ProgressPassMilestoneState.Active;
            }

            return state;
        }
    }
}
