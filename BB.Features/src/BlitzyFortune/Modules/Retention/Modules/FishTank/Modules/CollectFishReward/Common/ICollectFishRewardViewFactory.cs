/*
 * Builds the collect fish reward view from the fish count, the day number, the tank size and the
 * FishTankAnimationConfig that IFishTankViewFactory returns alongside the tank.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common
{
    internal interface ICollectFishRewardViewFactory
    {
        ICollectFishRewardView CreateCollectFishRewardView(
            int fishCount,
            int day,
            FishTankSize fishTankSize,
            FishTankAnimationConfig animationConfig);
    }
}
