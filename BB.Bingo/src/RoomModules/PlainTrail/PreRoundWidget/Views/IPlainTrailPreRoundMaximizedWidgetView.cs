/*
 * The maximized pre-round widget is a content view that yields a Unit result and implements
 * ICancallable. It raises Scrolled while the user scrolls, exposes two rewards components along
 * with the finish and screen-edge world positions, and takes milestone views at progress
 * positions.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;

using Monosyne;

using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal interface IPlainTrailPreRoundMaximizedWidgetView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action Scrolled;
        IRewardsComponent RewardsComponent { get; }
        IRewardsComponent FinishRewardsComponent { get; }

        Vector2D LeftFinishWorldPosition { get; }
        Vector2D RightFinishWorldPosition { get; }
        Vector2D ScreenRightWorldPosition { get; }

        void SetProgress(float value);
        /// <summary>
        /// Damping and resistance set how the scroll behaves.
        /// </summary>
        void SetupScrollBehaviour(float damping, float resistance);
        Task ShowAsync();
        Task HideAsync();
        void AddMilestoneView(float progressPosition, IPlainTrailPreRoundMaximizedMilestoneView milestoneView);
        void ShowRewards();
        void HideRewards();
    }
}
