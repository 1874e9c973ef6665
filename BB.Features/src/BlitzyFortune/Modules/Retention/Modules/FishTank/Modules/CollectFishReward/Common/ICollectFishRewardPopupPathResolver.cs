/*
 * Adds the asset path of the collect-fish-reward popup to the inherited bundle id.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common
{
    internal interface ICollectFishRewardPopupPathResolver : IBlitzyFortuneBundleIdProvider
    {
        string GetCollectFishRewardPopupPath();
    }
}
