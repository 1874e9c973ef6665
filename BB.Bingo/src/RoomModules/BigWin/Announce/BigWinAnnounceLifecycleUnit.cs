/*
 * Shows the non-jackpot big win announcement as one lifecycle unit. Start creates the announce
 * view only when the info model marks a non-jackpot win. Play attaches the view to the room view
 * and waits for its animation, and finish removes and disposes it. The three steps share the
 * _announceView field, which stays null when start was skipped or cancelled, so play and finish
 * then do nothing.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Controllers;
using BB.Flows.Units;
using BB.Utils;
using Core;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.BigWin.Announce
{
    /// <summary>
    /// Announces a big win that is not a jackpot (a jackpot goes on to the jackpot wheel, whose
    /// preloader announces it): the announce view is loaded on start, played over the room, and
    /// removed on finish.
    /// </summary>
    internal class BigWinAnnounceLifecycleUnit : LifecycleUnitBase, IBigWinAnnounceLifecycleUnit
    {
        private readonly IViewContext _viewContext;
        private readonly IBigWinInfoProvider _bigWinInfoProvider;
        private readonly IBigWinViewsFactory _bigWinViewsFactory;
        /// <summary>
        /// Set only by a start that completed and cleared by finish; null means there is nothing to
        /// play or remove.
        /// </summary>
        private IBigWinAnnounceView _announceView;

        public BigWinAnnounceLifecycleUnit(IViewContext viewContext, IBigWinInfoProvider bigWinInfoProvider, IBigWinViewsFactory bigWinViewsFactory)
        {
            _viewContext = viewContext;
            _bigWinInfoProvider = bigWinInfoProvider;
            _bigWinViewsFactory = bigWinViewsFactory;
        }

        protected override async Task OnStartAsync(CancellationToken token)
        {
            if (!_bigWinInfoProvider.InfoModel.IsNonJackpotWin)
            {
                return;
            }

            var viewResult = await _bigWinViewsFactory.CreateAnnounceViewAsync(token);
            // A view created after the token was cancelled is disposed here rather than kept,
            // since no later step would attach or remove it.
            if (viewResult.IsCancelled || token.IsCancellationRequested)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            _announceView = viewResult.Result;
        }

        protected override async Task OnPlayAsync(CancellationToken token)
        {
            if (_announceView == null)
            {
                return;
            }

            // Added as the last child so it draws above the rest of the room view.
            _viewContext.View.AddChildAsLast(_announceView);
            await _announceView.PlayAsync(token);
        }

        protected override Task OnFinishAsync(CancellationToken token)
        {
            if (_announceView != null)
            {
                _viewContext.View.RemoveChild(_announceView, ComponentRemoveMode.Dispose);
                _announceView = null;
            }

            return Task.CompletedTask;
        }
    }
}
