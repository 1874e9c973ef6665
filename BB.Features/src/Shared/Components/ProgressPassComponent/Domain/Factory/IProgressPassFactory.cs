/*
 * Builds the progress-pass domain models. A pass is made from milestones, a progress record and an
 * auto-open flag, and the factory also builds those parts.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Factory
{
    internal interface IProgressPassFactory
    {
        ProgressPass CreateProgressPass(ProgressPassMilestone[] milestones, ProgressPassProgress progress, bool autoOpen);
        /// <summary>
        /// activeTierNumber defaults to null, so callers that have no tier can leave it out.
        /// </summary>
        ProgressPassProgress CreateProgressPassProgress(int activeLevelAttempt, int activeRoundNumber, int activeRoundValue, int activeRoundGoal, int? activeTierNumber = null);
        ProgressPassMilestone CreateProgressPassMilestone(int activeRoundNumber, int maxRoundNumber, int roundNumber, RewardDto[] rewardViews);
    }
}
