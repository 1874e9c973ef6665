/*
 * Loads the two resource views for a custom-skinned tab, its button and its background. Both paths
 * are derived from the skin name through the path resolver.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedDocks.Factories
{
    internal class FeaturedDocksViewFactory : IFeaturedDocksViewFactory
    {
        private readonly IFeaturedDocksPathResolver _featuredDocksPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public FeaturedDocksViewFactory(
            IFeaturedDocksPathResolver featuredDocksPathResolver, 
            ICreateResourceCommand createResourceCommand)
        {
            _featuredDocksPathResolver = featuredDocksPathResolver;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// Both resources are requested through TransactionsFacade.CreateAllOrDisposeAsync with
        /// default download settings and the caller's token. The combined result is then exposed as
        /// an interface result holding the button and background pair.
        /// </summary>
        public Task<IOperationResult<(ICustomTabButtonView, ICustomTabBackgroundView)>> CreateCustomTabViewAsync(string skinName, CancellationToken token)
        {
            return TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<ICustomTabButtonView>(_featuredDocksPathResolver.ResolvePanelButtonViewPath(skinName), DownloadSettings.Default, token),
                () => _createResourceCommand.ExecuteAsync<ICustomTabBackgroundView>(_featuredDocksPathResolver.ResolvePanelTabViewPath(skinName), DownloadSettings.Default, token),
                token).AsInterfaceAsync();
        }
    }
}
