/*
 * Places a Merge stats-patterns view into the room's stats panel. On start it takes the stats view
 * from the room layout. Only if that view supports win patterns does it build the patterns view
 * asynchronously, insert it into the patterns placeholder with scaling, and disable the
 * win-patterns button. On stop it detaches the view.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Bingo.RoomModules.Merge.Common;
using BB.Controllers;
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Renderers;

namespace BB.Bingo.RoomModules.Merge.Stats
{
   internal class MergeStatsPatternsController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IMergeViewsFactory _mergeViewsFactory;

        private IContentView _statsPatternsView;
        private IStatsView _statsView;
        
        public MergeStatsPatternsController(IBingoRoomLayoutView bingoRoomLayoutView,
            IMergeViewsFactory mergeViewsFactory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _mergeViewsFactory = mergeViewsFactory;
        }

        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize() { }
        
        protected override async void OnStart()
        {
            _statsView = _bingoRoomLayoutView.GetView<IStatsView>();

            if (_statsView.IsWinPatternsSupported)
            {
                // If the build was cancelled or the controller died while waiting, a completed
                // result is disposed instead of shown, so nothing is attached under a dead
                // controller.
                var result = await _mergeViewsFactory.CreateStatsPatternsViewAsync(StopToken);
                if (result.IsCancelled || IsControllerDead)
                {
                    result.DisposeIfCompleted();
                    return;
                }

                _statsPatternsView = result.Result;
                _statsView.PatternsPlaceholder.AddWithScaling(_statsPatternsView);
            
                _statsView.DisableWinPatternsButton();
            }
        }
        
        protected override void OnStop()
        {
	        _statsPatternsView.RemoveFromParentSafe();
        }

        protected override void OnDispose() { }
    }
}
