/*
 * Declares the maximized pre-round widget, a popup that can be shown, hidden and cancelled and
 * that returns a Unit result. It exposes a tier content widget and rewards. Its tier content view
 * is filled through SetTierContentView, and its horizontal bar is shown or hidden on demand.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFirePreRoundMaximizedWidgetView 
        : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable, IShowablePopup, IHidablePopup
    {
        ICatchAndFireTierContentWidgetComponent TierContentWidgetComponent { get; }
        IRewardsComponent RewardsComponent { get; }
        ICatchAndFirePreRoundTierContentView TierContentView { get; }
        void ShowTierContentHorizontalBar();
        void HideTierContentHorizontalBar();
        void SetTierContentView(ICatchAndFirePreRoundTierContentView view);
    }
}
