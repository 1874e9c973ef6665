/*
 * Opens the team management popup. While a spinner overlay is shown, it preloads the Teams
 * resource checkpoint and fetches the player's team, plus the creation cost if the team is new. It
 * then creates and attaches a TeamManagementController built from those values and returns that
 * controller's navigation result. CreateParametersAsync gathers the data, and ExecuteAsync decides
 * after each await whether to go on. A failed preload, a cancelled request or a player not allowed
 * to manage the team each end with an OperationResult built with no value.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Controllers;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Teams.TeamManagement
{
    internal class OpenTeamManagementPopupCommand : IOpenTeamManagementPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IOverlayFactory _overlayFactory;

        public OpenTeamManagementPopupCommand(ICreateControllerCommand createControllerCommand, ITeamsCommunicationService teamsCommunicationService, IPreloadResourcesCommand preloadResourcesCommand, IOverlayFactory overlayFactory)
        {
            _createControllerCommand = createControllerCommand;
            _teamsCommunicationService = teamsCommunicationService;
            _preloadResourcesCommand = preloadResourcesCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // The overlay is disposed only when the using block ends, so the spinner stays up
            // through preloading, both requests and the awaited controller creation.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                // Preloading uses the parent controller's view context, while the spinner uses the
                // one passed in. With AskForRetry, a false result ends the command before any team
                // request is sent.
                if (!await _preloadResourcesCommand.ExecuteAsync(Checkpoints.Teams, controller.ViewContext, token, PreloadMode.AskForRetry))
                {
                    return new OperationResult<TeamNavigationModel>();
                }

                var parametersResult = await CreateParametersAsync(viewContext, token);
                // The token is checked again because it can be cancelled after the last request
                // has already completed.
                if (parametersResult.IsCancelled || token.IsCancellationRequested)
                {
                    return new OperationResult<TeamNavigationModel>();
                }

                var parameters = parametersResult.Result;
                return await _createControllerCommand.CreateAndAddControllerAsync<TeamManagementController, TeamManagementController.Parameters, TeamNavigationModel>(controller, parameters, null, null, viewContext, null, null, token);
            }
        }

        private async Task<IOperationResult<TeamManagementController.Parameters>> CreateParametersAsync(IViewContext viewContext, CancellationToken token)
        {
            var teamResult = await _teamsCommunicationService.GetMyTeamInfoAsync(token, viewContext);
            if (token.IsCancellationRequested || teamResult.IsCancelled)
            {
                return new OperationResult<TeamManagementController.Parameters>();
            }

            var team = teamResult.Result;

            // Only a player whose team is still new, or who is Admin of an existing team, gets
            // parameters. Anyone else gets the same empty result as a cancellation.
            if (!team.IsNewTeam && team.Role != TeamRole.Admin)
            {
                return new OperationResult<TeamManagementController.Parameters>();
            }

            // An existing team keeps TeamCostModel.Default, and only a new team makes the second
            // request for the creation cost.
            var cost = TeamCostModel.Default;
            if (team.IsNewTeam)
            {
                var costResult = await _teamsCommunicationService.GetCreationCostAsync(viewContext, token);
                if (token.IsCancellationRequested || costResult.IsCancelled)
                {
                    return new OperationResult<TeamManagementController.Parameters>();
                }

                cost = costResult.Result;
            }

            return new OperationResult<TeamManagementController.Parameters>(new TeamManagementController.Parameters(team, cost));
        }
    }
}
