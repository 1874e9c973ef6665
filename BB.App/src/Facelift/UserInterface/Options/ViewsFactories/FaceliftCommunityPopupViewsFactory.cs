/*
 * Loads the community popup config and builds the popup view with one item view per config item.
 * GetCommunityPopupConfigAsync reads the JSON config from the resolver's path.
 * CreatePopupViewAsync creates the popup resource, creates an item view for each entry of
 * config.Items through CreateCommunityPopupItemViewAsync, then hands the created items to
 * SetItemViews. Each item view is set up from its own config before it is returned, and the same
 * cancellation token is passed through every step.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.Features.Community.Configs;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using Monosyne.Content.Load;
using JetBrains.Annotations;

namespace BB.App.Facelift.UserInterface.Options.ViewsFactories
{
    internal class FaceliftCommunityPopupViewsFactory: IFaceliftCommunityPopupViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOptionsAssetsPathResolver _pathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        
        public FaceliftCommunityPopupViewsFactory(
            [NotNull] ICreateResourceCommand createResourceCommand,
            [NotNull] IOptionsAssetsPathResolver pathResolver,
            [NotNull] IResourceConfigLoader resourceConfigLoader)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _resourceConfigLoader = resourceConfigLoader;
        }

        public Task<IOperationResult<CommunityPopupConfig>> GetCommunityPopupConfigAsync(CancellationToken token)
        {
            return _resourceConfigLoader.GetConfigAsync<CommunityPopupConfig>(_pathResolver.ResolveCommunityPopupConfigPath(), token).
                   AsInterfaceAsync();
        }

        public Task<IOperationResult<IFaceliftCommunityPopupView>> CreatePopupViewAsync(
            CommunityPopupConfig config,
            CancellationToken token)
        {
            // The first delegate creates the popup itself; WithSubItems builds the item views from
            // config.Items, and the final callback receives the popup and those item views.
            return new ViewFactoryFlow<IFaceliftCommunityPopupView>(
                    () => _createResourceCommand
                          .ExecuteAsync<IFaceliftCommunityPopupView>(_pathResolver.ResolveCommunityPopupPath(), DownloadSettings.Default, token)
                          .AsInterfaceAsync(),
                    token,
                    "Create community popup view")
               .WithSubItems(config.Items, item => CreateCommunityPopupItemViewAsync(item, token), (popup, items) =>
                {
                    // Hands the created item views to the popup, which adds them to its layout and
                    // sizes the scroll content to their total height.
                    popup.SetItemViews(items);
                })
               .RunAsync();
        }

        private Task<IOperationResult<IFaceliftCommunityPopupItemView>> CreateCommunityPopupItemViewAsync(
            CommunityPopupItemConfig itemConfig,
            CancellationToken token)
        {
            // Every item view is loaded from the same item resource path and differs only by the
            // config passed to SetupView in WithVoid.
            return new ViewFactoryFlow<IFaceliftCommunityPopupItemView>(
                    () =>
                        _createResourceCommand
                           .ExecuteAsync<IFaceliftCommunityPopupItemView>(_pathResolver.ResolveCommunityPopupItemPath(), DownloadSettings.Default, token)
                           .AsInterfaceAsync(),
                    token,
                    "Create community popup item view")
               .WithVoid(x => x.SetupView(itemConfig))
               .RunAsync();
        }
    }
}
