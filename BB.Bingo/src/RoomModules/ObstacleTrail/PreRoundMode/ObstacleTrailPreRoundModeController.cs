/*
 * Supplies the obstacle trail's own animation view for the pre-round mode change. The base
 * controller's layout, events and module info handle everything else.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Modes;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using Core;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode
{
    internal class ObstacleTrailPreRoundModeController : PreRoundChangeModeControllerBase
    {
        private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;

        public ObstacleTrailPreRoundModeController(
            IObstacleTrailViewsFactory obstacleTrailViewsFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider)
            : base(bingoRoomLayoutView, eventAggregator, bffModuleInfoProvider)
        {
            _obstacleTrailViewsFactory = obstacleTrailViewsFactory;
        }

        protected override Task<OperationResult<IPreRoundChangeModeAnimationView>> CreateChangeModeAnimationViewAsync(CancellationToken token)
        {
            // The factory result is typed to the obstacle trail view interface. It is converted
            // covariantly to the general animation view result that the base class expects.
            return _obstacleTrailViewsFactory.CreatePreRoundChangeModeAnimationViewAsync(token)
                .AsCovariantSafeAsync<IPreRoundChangeModeAnimationView,
                    Views.IObstacleTrailPreRoundChangeModeAnimationView>(token);
        }
    }
}
