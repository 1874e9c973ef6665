/*
 * Gives the rewards view path and a config path for each config name, alongside the inherited
 * bundle id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Common
{
    internal interface ICollectMilestoneRewardsPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetCollectMilestoneRewardsViewPath();

        string GetCollectMilestoneViewConfigPath(string configName);
    }
}
