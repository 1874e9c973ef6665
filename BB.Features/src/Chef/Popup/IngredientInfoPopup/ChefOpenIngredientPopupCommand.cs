/*
 * Opens the ingredient info popup for the current chef session. ExecuteAsync first downloads two
 * remote resources in order, the popup content and its dish template, both keyed by the session
 * id. It then turns the requested ingredient id into a start index and creates the popup
 * controller as a child of the caller, awaiting its result. The caller's StopToken is passed into
 * both downloads, so stopping the caller ends the flow before the popup exists.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using Chef.Common;
    using Chef.Domain.Models;
    using Chef.Domain.Sessions;
    using Chef.Infrastructure;
    using Commands;
    using Controllers;
    using Core;
    using Ioc;
    using Monosyne;
    using Resources.Remote.Commands;
    using Resources.Remote.Models;
    internal class ChefOpenIngredientPopupCommand : IChefOpenIngredientPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        /// <summary>
        /// Its Id selects the popup and dish-template paths used in both downloads.
        /// </summary>
        private readonly ChefSession _chefSession;

        public ChefOpenIngredientPopupCommand(ICreateControllerCommand createControllerCommand,
                                                IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IOverlayFactory overlayFactory,
                                                IChefResourcesPathResolver chefResourcesPathResolver, ChefSession chefSession)
        {
            _createControllerCommand = createControllerCommand;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _overlayFactory = overlayFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
        }

        /// <summary>
        /// Returns Cancelled when a resource download fails or the caller stops; otherwise the
        /// result is that of the popup controller. A value of -1 selects no specific ingredient, so
        /// the first one is shown.
        /// </summary>
        public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, IngredientModel[] modelsToShow, IViewContext viewContext, int ingredientIdToShow = -1)
        {
            // The spinner covers only the downloads and is removed before the popup controller
            // starts.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                // A false result covers both a failed download and a caller stopped during the
                // downloads.
                if (!await DownloadResourcesAsync(viewContext, controller.StopToken))
                {
                    return OperationResult.Cancelled;
                }
            }

            // Built only after the spinner is disposed, so the overlay is not shown while the
            // popup controller is starting.
            var parameters = CreateIngredientInfoParameters(modelsToShow, ingredientIdToShow);
            // Awaits the popup controller to the end; its Unit result is returned to the caller as
            // the operation result.
            return await _createControllerCommand.CreateAndAddControllerAsync<ChefIngredientInfoPopupController, ChefIngredientInfoPopupController.Parameters, Unit>(
                controller, parameters, viewContext: viewContext);
        }

        private async Task<bool> DownloadResourcesAsync(IViewContext viewContext, CancellationToken controllerStopToken)
        {
            // The template download starts only after the content download succeeds and the stop
            // token is still clear; either check failing returns false at once.
            if (!await _downloadRemoteResourceCommand.DownloadAsync(
                    _chefResourcesPathResolver.GetChefIngredientInfoPopupPath(_chefSession.Id).GetContentNodeKey(), DownloadSettings.WithHighPriority,
                    viewContext, controllerStopToken) || controllerStopToken.IsCancellationRequested)
            {
                return false;
            }

            // The result of this second download alone decides the outcome once the first has
            // passed.
            return await _downloadRemoteResourceCommand.DownloadAsync(
                _chefResourcesPathResolver.GetDishTemplatePath(_chefSession.Id, ChefDishTemplateType.IngredientInfoPopup).GetContentNodeKey(),
                DownloadSettings.WithHighPriority, viewContext, controllerStopToken);
        }

        private ChefIngredientInfoPopupController.Parameters CreateIngredientInfoParameters(IngredientModel[] modelsToShow, int initialModelId)
        {
            // Falls back to index 0 when no ingredient has the requested id. When ids are
            // duplicated, the last match wins.
            var initialViewModelIndex = 0;
            // Scans every item without stopping early. For example, ids 4, 7, 4 with a requested
            // id of 4 give index 2; a requested id of 9 leaves index 0.
            for (var i = 0; i < modelsToShow.Length; i++)
            {
                if (modelsToShow[i].Id == initialModelId)
                {
                    initialViewModelIndex = i;
                }
            }

            return new ChefIngredientInfoPopupController.Parameters(modelsToShow, initialViewModelIndex);
        }
    }
}
