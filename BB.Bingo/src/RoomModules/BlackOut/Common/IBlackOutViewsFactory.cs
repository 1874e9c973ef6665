/*
 * Creates the blackout front and back views asynchronously, each wrapped in an OperationResult and
 * cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BlackOut.Views;
using Core;

namespace BB.Bingo.RoomModules.BlackOut.Common
{
    interface IBlackOutViewsFactory
    {
        Task<OperationResult<IBlackOutFrontView>> CreateFrontViewAsync(CancellationToken token);
        Task<OperationResult<IBlackOutBackView>> CreateBackViewAsync(CancellationToken token);
    }
}
