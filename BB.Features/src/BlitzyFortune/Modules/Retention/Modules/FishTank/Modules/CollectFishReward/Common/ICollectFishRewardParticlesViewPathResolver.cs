/*
 * Adds the asset path of the collect-fish-reward particles view to the inherited bundle id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common
{
    internal interface ICollectFishRewardParticlesViewPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetCollectFishRewardParticlesViewPath();
    }
}
