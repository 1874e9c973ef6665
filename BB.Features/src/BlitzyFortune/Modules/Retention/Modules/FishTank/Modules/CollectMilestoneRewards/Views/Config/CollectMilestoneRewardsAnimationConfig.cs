
/*
 * Data shapes for the milestone-reward animation config: a list of milestones, each pairing an
 * index with a skin name.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views.Config
{
    internal class CollectMilestoneRewardsAnimationConfig
    {
        public MilestoneViewConfig[] Milestones;
    }

    internal class MilestoneViewConfig
    {
        public int Index;
        public string Skin;
    }
}
