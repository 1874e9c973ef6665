/*
 * Sets up the jackpot badge on the card selection rack when the controller starts. Both overlay
 * views are created in parallel, put into the first under-cards and over-cards placeholders of the
 * purchase bundles view, and handed to a child indicator controller. If the stop token fires or
 * either view fails to complete, any view that did complete is disposed and nothing is attached.
 * Stop removes each attached overlay with DisposeAndUnload and clears its field, so a second stop
 * does nothing more.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Badge.Views;
using BB.Bingo.RoomModules.BigWinJackpot.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator;
using BB.Commands;
using BB.Controllers;
using BB.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.BigWinJackpot.Badge
{
    /// <summary>
    /// Puts the jackpot badge's two overlays under and over the card selection rack and starts the
    /// indicator on them.
    /// </summary>
    internal class BigWinJackpotBadgeController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IBigWinJackpotViewsFactory _viewsFactory;
        private readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// Null until start has attached both overlays; both are set together and cleared by stop.
        /// </summary>
        private IBigWinJackpotUnderCardsBadgeOverlayView _underCardsOverlay;
        private IBigWinJackpotOverCardsBadgeOverlayView _overCardsOverlay;

        public BigWinJackpotBadgeController(IBingoRoomLayoutView layoutView,
                                            IBigWinJackpotViewsFactory viewsFactory,
                                            ICreateControllerCommand createControllerCommand)
        {
            _layoutView = layoutView;
            _viewsFactory = viewsFactory;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The stop token is read once, so both creations and the check after them use the same
            // token.
            var token = StopToken;
            var under = _viewsFactory.CreateBadgeUnderCardsOverlayViewAsync(token);
            var over = _viewsFactory.CreateBadgeOverCardsOverlayViewAsync(token);
            // Both creations run together; the check below runs only once both have ended.
            await Task.WhenAll(under, over);
            // Both results are checked because one may complete while the other is cancelled; the
            // completed one is then disposed so nothing stays loaded.
            if (token.IsCancellationRequested || !under.Result.IsCompleted || !over.Result.IsCompleted)
            {
                under.Result.DisposeIfCompleted();
                over.Result.DisposeIfCompleted();
                return;
            }

            _underCardsOverlay = under.Result.Result;
            _overCardsOverlay = over.Result.Result;
            var rackView = _layoutView.GetPurchaseBundlesView();
            // Index 0 is the first rack placeholder of each kind.
            rackView.GetUnderCardSelectionRackPlaceholder(0).AddChild(_underCardsOverlay);
            rackView.GetOverCardSelectionRackPlaceholder(0).AddChild(_overCardsOverlay);

            // The indicator controller is created as a child of this one and receives the two
            // overlays it works on.
            _createControllerCommand.CreateAndAddController<BigWinJackpotIndicatorController, BigWinJackpotIndicatorController.Parameters>(
                this, new BigWinJackpotIndicatorController.Parameters(_underCardsOverlay, _overCardsOverlay));
        }

        protected override void OnStop()
        {
            if (_underCardsOverlay != null)
            {
                _underCardsOverlay.RemoveFromParent(ComponentRemoveMode.DisposeAndUnload);
                _underCardsOverlay = null;
            }
            if (_overCardsOverlay != null)
            {
                _overCardsOverlay.RemoveFromParent(ComponentRemoveMode.DisposeAndUnload);
                _overCardsOverlay = null;
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
