/*
 * Creates a Bink or HLS player view through the UI factory, passing true to Create, and returns it
 * wrapped in an OperationResult. The caller picks the view type with VideoPlayerType; the result
 * is typed as the shared IVideoPlayerView.
 */
using Core;
using BB.Assets;

namespace BB.Features.Video.Player
{
    public class CreatePreloadedVideoPlayerCommand : ICreatePreloadedVideoPlayerCommand
    {
        private readonly IUiFactory _uiFactory;

        public CreatePreloadedVideoPlayerCommand(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public OperationResult<IVideoPlayerView> Execute(VideoPlayerType preloadedPlayerType)
        {
            IVideoPlayerView preloadedPlayer;
            switch (preloadedPlayerType)
            {
                case VideoPlayerType.Bink:
                    preloadedPlayer = _uiFactory.Create<IBinkVideoPlayerView>(true);
                    break;
                case VideoPlayerType.Hls:
                    preloadedPlayer = _uiFactory.Create<IHlsVideoPlayerView>(true);
                    break;
                default:
                    // Any other player type gives a default-constructed OperationResult holding no
                    // view instead of throwing.
                    return new OperationResult<IVideoPlayerView>();
            }

            return new OperationResult<IVideoPlayerView>(preloadedPlayer);
        }
    }
}
