/*
 * Contract for animating regular-wheel rewards and elite unlocking. Each reward registration takes
 * the reward type, a fly item view, a FlyItemsConfig, the summary banner view and a token, and its
 * Task yields an IDisposable the caller holds and disposes. Elite unlock actions are registered
 * one at a time with an UnlockEliteWheelAnimationsPriority and later played together through an
 * IFramePulse.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.Features.Models.Rewards;
using Monosyne.Actions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Animations
{
    internal interface IRegularWheelAnimator
    {
        Task<IDisposable> RegisterEliteRewardAnimationAsync(RewardType rewardType, IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig, IRegularSummaryBannerView scene, CancellationToken token);

        Task<IDisposable> RegisterDelayedEliteRewardAnimationAsync(RewardType rewardType, IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig, IRegularSummaryBannerView scene, CancellationToken token);

        Task<IDisposable> RegisterRegularRewardAnimationAsync(RewardType rewardType, IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig, IRegularSummaryBannerView scene, CancellationToken token);

        /// <summary>
        /// Unlike the other three registrations, this one takes two fly item views: one for the
        /// regular reward and one for the elite reward.
        /// </summary>
        Task<IDisposable> RegisterCombinedRewardsAnimationAsync(RewardType rewardType, IFlyItemView regularFlyingReward, IFlyItemView eliteFlyingReward,
            FlyItemsConfig flyItemsConfig, IRegularSummaryBannerView scene, CancellationToken token);

        Task GetVisitorAnimationResultAsync(RewardType rewardType);

        void RegisterEliteUnlockAnimation(AbstractAction animation, UnlockEliteWheelAnimationsPriority priority);

        Task PlayEliteUnlockAnimationsAsync(Monosyne.IFramePulse framePulse, CancellationToken token);
    }
}
