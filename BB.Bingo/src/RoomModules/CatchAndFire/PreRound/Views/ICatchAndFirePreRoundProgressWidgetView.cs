/*
 * Declares the collapsible pre-round progress widget. It raises Clicked and exposes separate
 * path-phase, final-phase and extra-rewards components, as well as tier content parts. Its tier
 * content view is filled through SetTierContentView.
 */
using System;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFirePreRoundProgressWidgetView
        : IContentView, IDisposableOwner, ICollapsibleView
    {
        event Action Clicked;
        ICatchAndFireProgressWidgetPathPhaseComponent PathPhaseComponent { get; }
        ICatchAndFireProgressWidgetFinalPhaseComponent FinalPhaseComponent { get; }
        ICatchAndFireProgressWidgetExtraRewardsPanelComponent ExtraRewardsPanelComponent { get; }
        ICatchAndFireTierContentWidgetComponent TierContentWidgetComponent { get; }
        IRewardsComponent RewardsComponent { get; }
        ICatchAndFirePreRoundTierContentView TierContentView { get; }

        /// <summary>
        /// Takes a tier id and a path-phase flag, the same kind of flag that
        /// ICatchAndFireAnimator.ShowFlyPreRoundItemViewAsync receives.
        /// </summary>
        void SetPhaseState(int tierId, bool isPathPhase);
        void SetTierContentView(ICatchAndFirePreRoundTierContentView view);
        void ShowTierContentHorizontalBar();
        void HideTierContentHorizontalBar();
    }
}
