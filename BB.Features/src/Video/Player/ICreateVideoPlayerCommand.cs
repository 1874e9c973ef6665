/*
 * Asynchronously creates a video player view of the requested type, cancellable, with success or
 * failure carried in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;

using Core;

namespace BB.Features.Video.Player
{
    public interface ICreateVideoPlayerCommand
    {
        Task<OperationResult<IVideoPlayerView>> ExecuteAsync(VideoPlayerType type, CancellationToken cancellationToken);
    }
}
