/*
 * Asynchronously preloads a video player of the given type, returning a bool inside an
 * OperationResult, cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;

using Core;

namespace BB.Features.Video.Player
{
    public interface IPreloadVideoPlayerCommand
    {
        Task<OperationResult<bool>> ExecuteAsync(VideoPlayerType playerType, CancellationToken token);
    }
}
