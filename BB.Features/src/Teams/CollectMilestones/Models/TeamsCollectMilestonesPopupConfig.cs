/*
 * Serializable timing and layout values that the popup loads from its "config" asset. The
 * milestone reward stagger is MilestoneFlyRewardsAnimationDelayMs times the reward index.
 */
using System;

namespace BB.Features.Teams.CollectMilestones.Models
{
    [Serializable]
    internal class TeamsCollectMilestonesPopupConfig
    {
        public int TopFlyRewardsNumber;
        public int TopFlyRewardDelayMs;
        public int TopStartFlyRewardDelayMs;
        public int TopFlyRewardDuration;
        public int StartMilestoneAnimationDelayMs;
        public int DelayBetweenMilestonesMs;
        public int MilestoneFlyRewardsAnimationDelayMs;
        public int MilestoneFlyRewardDuration;
        public int MaxRewardsCountPerRow;
        public int WidgetsFadeoutDelayMs;
    }
}
