/*
 * Asynchronously creates a cancellable cards overlay as a remote resource content view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote;
using Core;

namespace BB.Bingo.RoomModules.Tutorial.Common
{
    internal interface ITutorialViewsFactory
    {
        Task<OperationResult<RemoteResourceContentView>> CreateCardsOverlayAsync(CancellationToken token);
    }
}
