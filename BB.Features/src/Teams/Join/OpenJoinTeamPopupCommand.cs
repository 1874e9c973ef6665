/*
 * Opens the join-team popup in steps. While a spinner overlay is shown, it preloads the main team
 * feature resources and then fetches the team creation cost. After that it creates and adds a
 * JoinTeamPopupController with the cost and returns that controller's navigation result. A failed
 * preload, a cancelled cost request or a cancelled caller stop token each return a
 * default-constructed result, and no controller is created in those cases.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using Monosyne;
using PackageAttributes;
using Core;

namespace BB.Features.Teams.Join
{
    public class OpenJoinTeamPopupCommand : IOpenJoinTeamPopupCommand
    {
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ITeamsCommunicationService _teamsCommunicationService;

        public OpenJoinTeamPopupCommand(IPreloadResourcesCommand preloadResourcesCommand,
            ICreateControllerCommand createControllerCommand,
            IOverlayFactory overlayFactory,
            ITeamsCommunicationService teamsCommunicationService)
        {
            _preloadResourcesCommand = preloadResourcesCommand;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
            _teamsCommunicationService = teamsCommunicationService;
        }

        public async Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller)
        {
            IViewContext viewContext = controller.ViewContext;
            IOperationResult<TeamCostModel> costResult;
            // The overlay is removed when the using block ends, on each early return and before
            // the controller is created, so the spinner never overlaps the popup.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                // The stop token is checked again after the await because the preload can finish
                // successfully after the caller has already stopped.
                if (!await _preloadResourcesCommand.ExecuteAsync(
                        PackageAttributes.Checkpoints.MainTeamFeature,
                        viewContext,
                        controller.StopToken) || controller.StopToken.IsCancellationRequested)
                {
                    return new OperationResult<TeamNavigationModel>();
                }
            
                costResult = await _teamsCommunicationService.GetCreationCostAsync(
                    viewContext, 
                    controller.StopToken);

                // The cost request can also report cancellation on its own, so both the result and
                // the token are checked before the cost is used.
                if (costResult.IsCancelled || controller.StopToken.IsCancellationRequested)
                {
                    return new OperationResult<TeamNavigationModel>();
                }
            }

            // No cancellation token is passed, so once the cost is in hand, the controller is
            // created even if the caller's token is cancelled later.
            return await _createControllerCommand.CreateAndAddControllerAsync<JoinTeamPopupController, 
                TeamCostModel, TeamNavigationModel>(
                controller,
                costResult.Result,
                cancellationToken: default);
        }
    }
}
