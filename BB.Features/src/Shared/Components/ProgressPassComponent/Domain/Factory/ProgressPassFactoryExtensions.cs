/*
 * Two overloads each rename one argument and hand everything else, in the same order, to the
 * factory: levelCurrent becomes a milestone's roundNumber, and isEventMilestoneRewardOffline
 * becomes the pass's autoOpen.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Factory
{
    /// <summary>
    /// The blast converter's call forms: the milestone's round number as levelCurrent, the pass's
    /// auto-open flag as isEventMilestoneRewardOffline.
    /// </summary>
    internal static class ProgressPassFactoryExtensions
    {
        /// <summary>
        /// The level number is passed through unchanged as the milestone's roundNumber; no mapping
        /// between levels and rounds happens here.
        /// </summary>
        public static ProgressPassMilestone CreateProgressPassMilestone(this IProgressPassFactory factory,
            int activeRoundNumber, int maxRoundNumber, int levelCurrent, RewardDto[] rewardViews) =>
            factory.CreateProgressPassMilestone(activeRoundNumber, maxRoundNumber, roundNumber: levelCurrent, rewardViews);

        public static ProgressPass CreateProgressPass(this IProgressPassFactory factory, ProgressPassMilestone[] milestones,
            ProgressPassProgress progress, bool isEventMilestoneRewardOffline) =>
            factory.CreateProgressPass(milestones, progress, autoOpen: isEventMilestoneRewardOffline);
    }
}
