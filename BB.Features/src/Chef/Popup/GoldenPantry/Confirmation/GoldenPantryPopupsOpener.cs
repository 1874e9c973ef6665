/*
 * Opens the golden pantry popups by creating their controllers under a parent controller. Both
 * confirmation flows first download the confirm-picks popup asset and the PantryPassConfirmation
 * ingredient template behind a spinner overlay. If the download fails or the token is cancelled,
 * they return an empty OperationResult without creating any controller. Otherwise they wait for
 * the controller and return its result only when it completed. The two picks overloads differ only
 * in where the total pick count comes from. The expiration popup is opened directly, with no
 * download step.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.GoldenPantry.Expiration;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Models;
using Core;
using Monosyne;
using static BB.Features.Chef.Common.ChefIngredientTemplateType;
using static BB.Features.Resources.Remote.Models.DownloadSettings;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal class GoldenPantryPopupsOpener : IGoldenPantryPopupsOpener
    {
        private readonly ChefSession _session;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Given the content keys to fetch, this produces a loader for exactly those assets.
        /// </summary>
        private readonly Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;

        public GoldenPantryPopupsOpener(
            ChefSession session, 
            IOverlayFactory overlayFactory, 
            Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
            IChefResourcesPathResolver pathResolver,
            ICreateControllerCommand createControllerCommand,
            IChefGoldenPantryDataProvider goldenPantryDataProvider 
            ) 
        {
            _session = session;
            _overlayFactory = overlayFactory;
            _chefAssetLoaderFactory = chefAssetLoaderFactory;
            _pathResolver = pathResolver;
            _createControllerCommand = createControllerCommand;
            _goldenPantryDataProvider = goldenPantryDataProvider;
        }

        public async Task<OperationResult<GoldenPantryPopupConfirmationResult>> OpenExitConfirmationPopupAsync(ControllerBase parentController, IViewContext viewContext, CancellationToken token) {
            // The exit flow downloads the same resources as the picks flows before its controller
            // is created.
            var isDownloaded = await DownloadPopupAsync(_session.Id, viewContext, token);
            // Cancellation is checked after the download, so a token cancelled while loading still
            // stops the flow before any controller is created.
            if (token.IsCancellationRequested || !isDownloaded)
            {
                return new OperationResult<GoldenPantryPopupConfirmationResult>();
            }

            var confirmationPopupResult = await _createControllerCommand.CreateAndAddControllerAsync<GoldenPantryExitConfirmationPopupController, GoldenPantryPopupConfirmationResult>(
                thisController: parentController,
                viewContext: viewContext,
                cancellationToken: token
                );
            // Both an incomplete controller run and a cancelled one come back to the caller as the
            // same empty result.
            return confirmationPopupResult.IsCompleted ? new OperationResult<GoldenPantryPopupConfirmationResult>(confirmationPopupResult.Result) : new OperationResult<GoldenPantryPopupConfirmationResult>();
        }

        public async Task<OperationResult<GoldenPantryPopupConfirmationResult>> OpenPicksConfirmationPopupAsync(ControllerBase parentController, IViewContext viewContext, ChefPantryPassModel pantryPass, IReadOnlyCollection<PickedIngredientModel> pickedIngredients, CancellationToken token) {
            var isDownloaded = await DownloadPopupAsync(_session.Id, viewContext, token);
            if (token.IsCancellationRequested || !isDownloaded)
            {
                return new OperationResult<GoldenPantryPopupConfirmationResult>();
            }

            var confirmationPopupResult = await _createControllerCommand.CreateAndAddControllerAsync<GoldenPantryPickedIngredientsConfirmationPopupController, GoldenPantryPickedIngredientsConfirmationPopupController.Parameters, GoldenPantryPopupConfirmationResult>(
                thisController: parentController,
                parameters: new GoldenPantryPickedIngredientsConfirmationPopupController.Parameters(pantryPass, pickedIngredients),
                viewContext: viewContext,
                cancellationToken: token
            );
            return confirmationPopupResult.IsCompleted ? new OperationResult<GoldenPantryPopupConfirmationResult>(confirmationPopupResult.Result) : new OperationResult<GoldenPantryPopupConfirmationResult>();
        }

        public async Task<OperationResult<GoldenPantryPopupConfirmationResult>> OpenPicksConfirmationPopupAsync(ControllerBase parentController, IViewContext viewContext, IReadOnlyCollection<PickedIngredientModel> pickedIngredients, CancellationToken token) {
            var isDownloaded = await DownloadPopupAsync(_session.Id, viewContext, token);
            if (token.IsCancellationRequested || !isDownloaded)
            {
                return new OperationResult<GoldenPantryPopupConfirmationResult>();
            }

            var confirmationPopupResult = await _createControllerCommand.CreateAndAddControllerAsync<GoldenPantryPickedIngredientsConfirmationPopupController, GoldenPantryPickedIngredientsConfirmationPopupController.Parameters, GoldenPantryPopupConfirmationResult>(
                thisController: parentController,
                parameters: new GoldenPantryPickedIngredientsConfirmationPopupController.Parameters(_goldenPantryDataProvider.Model.TotalPicks, pickedIngredients),
                viewContext: viewContext,
                cancellationToken: token
            );
            return confirmationPopupResult.IsCompleted ? new OperationResult<GoldenPantryPopupConfirmationResult>(confirmationPopupResult.Result) : new OperationResult<GoldenPantryPopupConfirmationResult>();
        }

        public async Task<IOperationResult> OpenPantryPassExpirationPopupAsync(ControllerBase parentController, IViewContext viewContext, CancellationToken token)
        {
            // Returns the command's result as it is, with no asset download and no wrapping.
            return await _createControllerCommand.CreateAndAddControllerAsync<ChefPantryPassExpirationPopupController, Unit>(
                thisController: parentController,
                viewContext: viewContext,
                cancellationToken: token
                );
        }
        
        private async Task<bool> DownloadPopupAsync(int chefId, IViewContext viewContext, CancellationToken token)
        {
            // The overlay handle is disposed when this block exits, whether loading succeeds,
            // fails or throws, so the spinner is always removed.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay)) {
                // These keys match the paths
                // GoldenPantryPickedIngredientsConfirmationPopupController resolves in CreatePopup
                // for the popup and its ingredient template. If the controller's paths change,
                // this list must change with them.
                var resourcesToDownload = new[] {
                    _pathResolver.GetGoldenPantryConfirmPicksPopupPath(chefId).GetContentNodeKey(),
                    _pathResolver.GetIngredientTemplatePath(chefId, PantryPassConfirmation).GetContentNodeKey()
                };
                var loader = _chefAssetLoaderFactory(resourcesToDownload);
                // The loader's boolean becomes the isDownloaded flag that the callers check.
                return await loader.LoadAssetsAsync(WithHighPriority, viewContext, token);
            }
        }
    }
}
