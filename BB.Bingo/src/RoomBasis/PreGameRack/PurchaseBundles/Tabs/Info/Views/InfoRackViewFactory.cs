/*
 * Loads the info rack view by resolving its prefab path and running the resource creation command
 * with default download settings. The cancellation token is passed through, so a cancelled load
 * ends with a cancelled result, not a view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views {
    internal class InfoRackViewFactory : IInfoRackViewFactory {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPreGameRackPathResolver _pathResolver;

        public InfoRackViewFactory(ICreateResourceCommand createResourceCommand, IPreGameRackPathResolver pathResolver) {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<IInfoRackView>> CreateRoomInfoViewAsync(CancellationToken token) {
            String prefabPath = _pathResolver.ResolveRoomInfoViewPath();
            return _createResourceCommand.ExecuteAsync<IInfoRackView>(prefabPath, DownloadSettings.Default, token);
        }

    }
}
