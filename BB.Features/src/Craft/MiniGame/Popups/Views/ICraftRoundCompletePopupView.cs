/*
 * A shareable, cancellable round-complete popup that resolves to Unit. It is set up with the round
 * number and whether that round is the last one.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Craft.MiniGame.Popups.Views
{
    internal interface ICraftRoundCompletePopupView : IShareablePopupView, IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        void Setup(int roundNumber, bool isLastRound);
    }
}
