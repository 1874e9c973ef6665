/*
 * Opens the tiers table popup for one chef. Inside a container scope loaded with that chef's
 * tiers-table modules, it fetches the tiers table, then downloads the popup bundle, then creates a
 * popup controller as a child of the calling controller and awaits it. The fetch and the download
 * both use the view context and the caller's stop token. The result is the fetch result when the
 * fetch fails or gives no table, a failure when the download fails, and otherwise the popup
 * controller's own result.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using Core;
using Ioc;
using Monosyne;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class OpenChefTiersTablePopupCommand : IOpenChefTiersTablePopupCommand
    {
        private readonly IContainer _container;
        private readonly IChefRootModulesFactory _chefRootModulesFactory;
        private readonly IRequestChefGetTiersTableCommand _getTiersTableCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IOverlayFactory _overlayFactory;

        public OpenChefTiersTablePopupCommand(
            IContainer container,
            IChefRootModulesFactory chefRootModulesFactory,
            IRequestChefGetTiersTableCommand getTiersTableCommand,
            ICreateControllerCommand createControllerCommand,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IOverlayFactory overlayFactory)
        {
            _container = container;
            _chefRootModulesFactory = chefRootModulesFactory;
            _getTiersTableCommand = getTiersTableCommand;
            _createControllerCommand = createControllerCommand;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _overlayFactory = overlayFactory;
        }
        
        /// <summary>
        /// The chef-specific scope stays open for the whole flow, including the popup's lifetime,
        /// since the controller call is awaited inside it.
        /// </summary>
        public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, int chefId, IViewContext viewContext = null, int selectedTierId = -1)
        {
            // The scope is built by OpenScope for this chef id and disposed when the block exits,
            // on every return path, including the early failure return.
            using (_container.OpenScope(builder => OpenScope(builder, chefId)))
            {
                // A completed result can still carry a null table, so both the flag and the value
                // are checked below.
                var result = await _getTiersTableCommand.ExecuteAsync(viewContext, controller.StopToken);
                var tableModel = result.Result;
                // The popup path is downloaded only after the tiers table loads. A failed fetch or
                // a null table returns the fetch result without downloading.
                if (result.IsCompleted && tableModel != null)
                {
                    // The controller resolves this same path again in OnInitialize, so the bundle
                    // downloaded here is the one it creates the popup from.
                    var resourceName = _chefResourcesPathResolver.GetTiersBenefitsPopupPath(chefId);

                    // Downloads under the view context's overlay until the bundle arrives. A failed
                    // download aborts before the controller is created.
                    var isDownloaded = await _downloadRemoteResourceCommand.DownloadAsync(
                        ResourceMetadataUtils.GetContentNodeKey(resourceName),
                        DownloadSettings.Default,
                        viewContext,
                        controller.StopToken);
                    
                    if (!isDownloaded)
                        return OperationResult.Fail("Failed to initialize tier table bundle");

                    // selectedTierId is passed through unchanged; the controller decides whether
                    // it picks a tier to focus.
                    var parameters = new ChefTiersTablePopupControllerParameters(chefId, tableModel, selectedTierId);
                    // Here the controller's result replaces the fetch result as the return value.
                    var tiersDialogResult = await _createControllerCommand
                        .CreateAndAddControllerAsync<ChefTiersTablePopupController, ChefTiersTablePopupControllerParameters, Unit>(controller, parameters);
                    return tiersDialogResult;
                }

                return result;
            }
        }
        
        private void OpenScope(ContainerBuilder builder, int chefId)
        {
            // Loads the chef's tiers-table modules into the builder while the scope opens, before
            // any code in the using block runs.
            _chefRootModulesFactory.CreateTiersTable(chefId).Load(builder);
        }
    }
}
