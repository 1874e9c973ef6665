/*
 * Builds the cards overlay for the room tutorial by downloading a remote content view from the
 * path that the tutorial path resolver gives for the overlay. The caller's cancellation token is
 * passed through to the download, and the OperationResult it returns is handed back unchanged.
 */
using Core;
using BB.Features.Resources;
using System.Threading.Tasks;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;

namespace BB.Bingo.RoomModules.Tutorial.Common
{
    internal class TutorialViewsFactory : ITutorialViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITutorialPathResolver _assetsPathResolver;

        public TutorialViewsFactory(ICreateResourceCommand createResourceCommand,
            ITutorialPathResolver assetsPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _assetsPathResolver = assetsPathResolver;
        }

        public Task<OperationResult<RemoteResourceContentView>> CreateCardsOverlayAsync(System.Threading.CancellationToken token)
        {
            // The resolver's boolean result is not checked, so the path that comes out is used
            // whatever that result is.
            _assetsPathResolver.TryResolveBffOverlayPath(out var path);
            return _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(path, DownloadSettings.Default, token);
        }
    }
}
