/*
 * Supplies the change-mode animation view for the plain trail room's pre-round stage. The base
 * controller runs the mode change and asks CreateChangeModeAnimationViewAsync for its animation
 * view. This class answers by having the views factory build a mode selection view and handing
 * that view back as the animation view type.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Modes;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.PreRoundMode.Views;
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundMode
{
    internal class PlainTrailPreRoundModeController : PreRoundChangeModeControllerBase
    {
        private readonly IPlainTrailViewsFactory _viewsFactory;

        public PlainTrailPreRoundModeController(IPlainTrailViewsFactory viewsFactory, IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator, IBffModuleInfoProvider bffModuleInfoProvider)
            : base(bingoRoomLayoutView, eventAggregator, bffModuleInfoProvider)
        {
            _viewsFactory = viewsFactory;
        }

        protected override Task<OperationResult<IPreRoundChangeModeAnimationView>> CreateChangeModeAnimationViewAsync(CancellationToken token)
        {
            // The factory's operation is typed to the mode selection view, and
            // AsCovariantSafeAsync re-types its result to the animation view interface the base
            // class expects.
            return _viewsFactory.CreateModeSelectionViewAsync(StopToken)
                .AsCovariantSafeAsync<IPreRoundChangeModeAnimationView, IPlainTrailModeSelectionView>(StopToken);
        }
    }
}
