/*
 * Puts the hidden-items win-patterns view into the room's stats table while this controller runs
 * and destroys it when the controller stops. The view is created only if the stats view supports
 * win patterns. The stats view's own win-patterns button is then disabled.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Bingo.RoomModules.HiddenItems.Common;
using BB.Controllers;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HiddenItems.Stats
{
    internal class HiddenItemsStatsPatternsController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IHiddenItemsViewsFactory _viewsFactory;

        private IStatsView _statsView;
        private Assets.IContentView _statsPatternsView;

        public HiddenItemsStatsPatternsController(
            IBingoRoomLayoutView bingoRoomLayoutView,
            IHiddenItemsViewsFactory viewsFactory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _viewsFactory = viewsFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        /// <summary>
        /// Start does not wait for the view: it is created asynchronously under StopToken.
        /// </summary>
        protected override async void OnStart()
        {
            await ActivatePatternsViewAsync();
        }

        protected override void OnStop()
        {
            DeactivatePatternsView();
        }

        protected override void OnDispose() { }

        private async Task ActivatePatternsViewAsync()
        {
            _statsView = _bingoRoomLayoutView.GetView<IStatsView>();

            if (_statsView.IsWinPatternsSupported)
            {
                var patternsViewResult = await _viewsFactory.CreateStatsPatternsViewAsync(StopToken);
                // On cancellation _statsPatternsView stays null, so DeactivatePatternsView then
                // removes nothing.
                if (patternsViewResult.IsCancelled)
                {
                    return;
                }

                _statsPatternsView = patternsViewResult.Result;
                // The created view goes into the stats view's patterns placeholder using the
                // Resize stretch mode.
                _statsView.PatternsPlaceholder.AddWithScaling(
                    _statsPatternsView, Monosyne.Renderers.StretchMode.Resize);
                _statsView.DisableWinPatternsButton();
            }
        }

        private void DeactivatePatternsView()
        {
            if (_statsPatternsView != null)
            {
                // Removal uses Destroy mode, so the patterns view is destroyed rather than only
                // detached from the placeholder.
                Assets.ContentViewExtensions.RemoveChild(
                    _statsView.PatternsPlaceholder, _statsPatternsView, Monosyne.Components.ComponentRemoveMode.Destroy);
            }
        }
    }
}
