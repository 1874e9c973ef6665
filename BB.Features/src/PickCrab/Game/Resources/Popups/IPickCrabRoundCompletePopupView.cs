/*
 * Round-complete popup that can be shared, hidden and cancelled. Setup takes the round number and
 * the completed-part flags, and SetCrabView places a separately created crab view next to its
 * rewards component.
 */
using BB.Assets;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.PickCrab.Game.Resources.Popups
{
    internal interface IPickCrabRoundCompletePopupView
        : IShareablePopupView, IContentViewWithResult<Unit>, IContentView,
        IDisposableOwner, ICancallable, IHidablePopup
    {
        RewardsComponent RewardsComponent { get; }

        void Setup(int roundNumber, PickCrabCompletedPart completedPart);

        void SetCrabView(IContentView crabView);
    }
}
