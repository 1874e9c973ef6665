/*
 * End-of-round summary values: progress, boost progress and up to three reward groups, for
 * milestones, the grand milestone and the additional level.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingSummaryModel
    {
        public readonly int Progress;
        public readonly int BoostProgress;
        public readonly ThanksgivingSummaryRewardsModel MilestonesRewards;
        public readonly ThanksgivingSummaryRewardsModel GrandMilestoneRewards;
        public readonly ThanksgivingSummaryRewardsModel AdditionalLevelMilestonesRewards;

        /// <summary>
        /// Each reward group defaults to null, so a summary can carry only progress values, and
        /// readers must check each group before use.
        /// </summary>
        public ThanksgivingSummaryModel(
            int progress,
            int boostProgress,
            ThanksgivingSummaryRewardsModel milestonesRewards = null,
            ThanksgivingSummaryRewardsModel grandMilestoneRewards = null,
            ThanksgivingSummaryRewardsModel additionalLevelMilestonesRewards = null)
        {
            Progress = progress;
            BoostProgress = boostProgress;
            MilestonesRewards = milestonesRewards;
            GrandMilestoneRewards = grandMilestoneRewards;
            AdditionalLevelMilestonesRewards = additionalLevelMilestonesRewards;
        }
    }
}
