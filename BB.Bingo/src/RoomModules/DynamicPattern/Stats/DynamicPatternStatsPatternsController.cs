/*
 * Places the dynamic pattern win patterns view inside the room's stats view. When
 * RoomBasisWasActivated arrives, it checks that the layout has a stats view that supports win
 * patterns. It then creates the patterns view, adds it to the stats placeholder with scaling and
 * disables the stats view's own win patterns button. OnStop removes the view again if one was
 * added.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Controllers;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Bingo.RoomModules.DynamicPattern.Stats
{
    internal class DynamicPatternStatsPatternsController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IDynamicPatternViewsFactory _viewsFactory;
        private IContentView _statsPatternsView;

        public DynamicPatternStatsPatternsController(IBingoRoomLayoutView bingoRoomLayoutView, IDynamicPatternViewsFactory viewsFactory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _viewsFactory = viewsFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
            DeactivatePatternsView();
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is Room.Common.Events.RoomBasisWasActivated)
            {
                OnRoomBasisWasActivated();
                return true;
            }
            return base.HandleEvent(e);
        }

        /// <summary>
        /// HandleEvent cannot await, so the view is built in the background after the event has
        /// already been reported as handled.
        /// </summary>
        private async void OnRoomBasisWasActivated()
        {
            await ActivatePatternsViewAsync();
        }

        private async Task ActivatePatternsViewAsync()
        {
            if (_bingoRoomLayoutView.TryGetView(out IStatsView statsView)
                && statsView.IsWinPatternsSupported)
            {
                var operation = await _viewsFactory.CreateStatsPatternsViewAsync(StopToken);

                // On cancellation nothing is attached and _statsPatternsView stays null, so OnStop
                // removes nothing.
                if (operation.IsCancelled)
                {
                    return;
                }

                _statsPatternsView = operation.Result;
                statsView.PatternsPlaceholder.AddWithScaling(_statsPatternsView);
                // The stats view's own win patterns button is disabled while this module's
                // patterns view fills the placeholder.
                statsView.DisableWinPatternsButton();
            }
        }

        private void DeactivatePatternsView()
        {
            if (_statsPatternsView != null)
            {
                // A view is only stored after TryGetView found a stats view, so GetView is used
                // here without a further check.
                _bingoRoomLayoutView.GetView<IStatsView>().PatternsPlaceholder.RemoveChild(_statsPatternsView);
            }
        }
    }
}
