/*
 * Preloads the resources of the Bink or HLS player view by passing that view's interface type to
 * the resource preloader, with the caller's cancellation token. The preloader's bool is wrapped in
 * an OperationResult, so callers can prepare a view before CreatePreloadedVideoPlayerCommand
 * creates it.
 */
using BB.Features.Resources.Loader;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Video.Player
{
    public class PreloadVideoPlayerCommand : IPreloadVideoPlayerCommand
    {
        private readonly IPreloadResources _resourcePreloader;

        public PreloadVideoPlayerCommand(IPreloadResources resourcePreloader)
        {
            _resourcePreloader = resourcePreloader;
        }

        public async Task<OperationResult<bool>> ExecuteAsync(VideoPlayerType playerType, CancellationToken token)
        {
            bool isPreloaded;
            switch (playerType)
            {
                case VideoPlayerType.Bink:
                    isPreloaded = await _resourcePreloader.PreloadResourcesForViewAsync(typeof(IBinkVideoPlayerView), token);
                    break;
                case VideoPlayerType.Hls:
                    isPreloaded = await _resourcePreloader.PreloadResourcesForViewAsync(typeof(IHlsVideoPlayerView), token);
                    break;
                default:
                    // Any other player type returns an empty OperationResult at once, without
                    // calling the preloader.
                    return new OperationResult<bool>();
            }

            return new OperationResult<bool>(isPreloaded);
        }
    }
}
