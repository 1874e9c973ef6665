/*
 * Synchronously creates a video player view of a given type, wrapped in an OperationResult.
 */
using Core;

namespace BB.Features.Video.Player
{
    public interface ICreatePreloadedVideoPlayerCommand
    {
        OperationResult<IVideoPlayerView> Execute(VideoPlayerType type);
    }
}
