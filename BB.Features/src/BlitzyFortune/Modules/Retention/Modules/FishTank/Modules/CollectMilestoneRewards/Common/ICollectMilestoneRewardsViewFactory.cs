/*
 * Builds the milestone rewards view from the reward models, the milestone index, a config name and
 * the tank size. ICollectMilestoneRewardsPathResolver also takes a configName to build a config
 * path.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Common
{
    internal interface ICollectMilestoneRewardsViewFactory
    {
        ICollectMilestoneRewardsView CreateCollectMilestoneRewardsView(
            RewardModel[] rewards,
            int milestoneIndex,
            string configName,
            FishTankSize fishTankSize);
    }
}
