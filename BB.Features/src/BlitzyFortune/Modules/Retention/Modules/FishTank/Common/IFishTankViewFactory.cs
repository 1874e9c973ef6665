/*
 * Builds a fish tank view, its main fish view and its animation config in one call, sized by tank
 * size and fish count. FishTankAnimationConfig is also a parameter of
 * ICollectFishRewardViewFactory.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common
{
    internal interface IFishTankViewFactory
    {
        (IFishTankView fishTankView, IMainFishView mainFishView, FishTankAnimationConfig animationConfig) CreateFishTankViewWithMainFish(
            FishTankSize fishTankSize,
            int fishCount);
    }
}
