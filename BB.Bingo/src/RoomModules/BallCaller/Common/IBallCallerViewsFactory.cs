/*
 * Creates the ball caller view and the plain ball view asynchronously, each wrapped in an
 * OperationResult and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BallCaller.Round.Views;
using Core;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal interface IBallCallerViewsFactory
    {
        Task<OperationResult<IBallCallerView>> CreateBallCallerViewAsync(CancellationToken token);
        Task<OperationResult<IPlainBallView>> CreateBallViewAsync(CancellationToken token);
    }
}
