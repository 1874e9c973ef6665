/*
 * Creates the collectibles table view by resolving its asset path and running the resource
 * creation command with default download settings. The caller receives the operation result and
 * must check it for cancellation before it uses the view.
 */
using BB.Bingo.RoomModules.Collectibles.Table.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
    internal class CollectiblesViewsFactory : ICollectiblesViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICollectiblesPathResolver _collectiblesPathResolver;
       
        public CollectiblesViewsFactory(
            ICreateResourceCommand createResourceCommand,
            ICollectiblesPathResolver collectiblesPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _collectiblesPathResolver = collectiblesPathResolver;
        }

        public Task<OperationResult<ICollectiblesTableView>> CreateCollectiblesTableViewAsync(CancellationToken token)
        {
            var path = _collectiblesPathResolver.ResolveCollectiblesTablePath();
            // The token is forwarded, so stopping the caller can cancel the creation.
            return _createResourceCommand.ExecuteAsync<ICollectiblesTableView>(
                path, DownloadSettings.Default, token);
        }
    }
}
