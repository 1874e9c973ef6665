/*
 * Creates the two black-out views as resources. Each view is loaded from the path the path
 * resolver returns, using default download settings and the caller's cancellation token. Results
 * are wrapped in OperationResult for callers to inspect. The factory keeps no state beyond its two
 * dependencies, so each call starts its own creation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BlackOut.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.BlackOut.Common
{
    internal class BlackOutViewsFactory : IBlackOutViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBlackOutPathResolver _pathResolver;

        public BlackOutViewsFactory(ICreateResourceCommand createResourceCommand, IBlackOutPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<IBlackOutFrontView>> CreateFrontViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBlackOutFrontView>(_pathResolver.TryResolveFrontViewPath(), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IBlackOutBackView>> CreateBackViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBlackOutBackView>(_pathResolver.TryResolveBackViewPath(), DownloadSettings.Default, token);
        }
    }
}
