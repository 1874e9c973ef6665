/*
 * Extends the shared summary banner with a regular reward slot and an elite reward slot, a lock,
 * two tooltips and two more button events. Each slot is filled either with a content view plus an
 * amount string, or with a content view alone. The Get...Action methods return AbstractActions of
 * the kind IRegularWheelAnimator.RegisterEliteUnlockAnimation accepts.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using Monosyne;
using Monosyne.Actions;
using System;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views
{
    internal interface IRegularSummaryBannerView : ISummaryBannerView
    {
        event Action JoinEliteButtonClicked;

        event Action InfoButtonClicked;

        Vector2D RegularFlyingRewardPosition { get; }

        Vector2D EliteFlyingRewardPosition { get; }

        void SetRegularSimpleReward(BB.Assets.IContentView rewardView, string amount);

        void SetRegularStyleUiReward(BB.Assets.IContentView rewardView);

        void SetEliteSimpleReward(BB.Assets.IContentView rewardView, string amount);

        void SetEliteStyleUiReward(BB.Assets.IContentView rewardView);

        void HideLock();

        void ShowLock();

        void ShowJoinEliteTooltip();

        void ShowTopRewardsEliteTooltip();

        /// <summary>
        /// Unlike HideLock, this returns an action rather than acting at once.
        /// </summary>
        AbstractAction GetOpenAndHideLockAction();

        AbstractAction GetUnlockEliteRewardAction();

        AbstractAction GetRegularRewardParticlesAnimation();

        AbstractAction GetEliteRewardParticlesAnimation();
    }
}
