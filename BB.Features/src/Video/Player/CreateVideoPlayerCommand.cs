/*
 * Creates a video player view for the requested player type by asking the resource command for the
 * matching view interface, and returns an empty result for an unknown type or when creation is
 * cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Video.Player
{
    public class CreateVideoPlayerCommand : ICreateVideoPlayerCommand
    {
        private readonly ICreateResourceCommand _createResourceCommand;

        public CreateVideoPlayerCommand(ICreateResourceCommand createResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
        }

        public Task<OperationResult<IVideoPlayerView>> ExecuteAsync(VideoPlayerType type, CancellationToken cancellationToken)
        {
            switch (type)
            {
                case VideoPlayerType.Bink:
                    return CreateAsync<IBinkVideoPlayerView>(cancellationToken);
                case VideoPlayerType.Hls:
                    return CreateAsync<IHlsVideoPlayerView>(cancellationToken);
                // Any type other than Bink or Hls yields an empty result without calling the
                // resource command.
                default:
                    return Task.FromResult(new OperationResult<IVideoPlayerView>());
            }
        }

        private async Task<OperationResult<IVideoPlayerView>> CreateAsync<T>(CancellationToken cancellationToken)
            where T : class, IVideoPlayerView
        {
            var operation = await _createResourceCommand.ExecuteAsync<T>(DownloadSettings.Default, cancellationToken);
            // Checks both the operation's own cancelled flag and the token, since cancellation can
            // be requested after the resource finished creating; a completed operation is passed
            // to DisposeIfCompleted before the empty result is returned.
            if (operation.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                operation.DisposeIfCompleted();
                return new OperationResult<IVideoPlayerView>();
            }

            return new OperationResult<IVideoPlayerView>(operation.Result);
        }
    }
}
