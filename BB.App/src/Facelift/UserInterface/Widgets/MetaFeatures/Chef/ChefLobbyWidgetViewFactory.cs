/*
 * Creates a chef's lobby widget view. It resolves that chef's widget resource path, runs the
 * resource creation command with default download settings and the caller's cancellation token,
 * and casts the result to the view interface.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef
{
    internal class ChefLobbyWidgetViewFactory : IChefLobbyWidgetViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;

        public ChefLobbyWidgetViewFactory(
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver chefResourcesPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _chefResourcesPathResolver = chefResourcesPathResolver;
        }

        public Task<IOperationResult<IChefLobbyWidgetView>> CreateAsync(int chefId, CancellationToken token)
        {
            // The returned operation can end cancelled; callers check IsCancelled and dispose a
            // completed result they no longer need, as the lobby controller does.
            return _createResourceCommand
                .ExecuteAsync<IChefLobbyWidgetView>(
                    _chefResourcesPathResolver.GetFaceliftLobbyWidgetPath(chefId), 
                    DownloadSettings.Default, 
                    token)
                .AsInterfaceAsync<IChefLobbyWidgetView>();
        }
    }
}
