/*
 * Opens the team search popup under a spinner overlay. It first preloads the search screen's
 * resources, then fetches matching teams, then the player's team status, and finally creates the
 * find-team controller from both results. One generated uuid goes to both the search request and
 * the controller parameters, so both refer to the same search. Each early exit returns an empty
 * OperationResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using Core;
using PackageAttributes;

namespace BB.Features.Teams.Find
{
    internal class OpenFindTeamPopupCommand : IOpenFindTeamPopupCommand
    {
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;

        public OpenFindTeamPopupCommand(IPreloadResourcesCommand preloadResourcesCommand, ICreateControllerCommand createControllerCommand, ITeamsCommunicationService teamsCommunicationService, IOverlayFactory overlayFactory)
        {
            _preloadResourcesCommand = preloadResourcesCommand;
            _createControllerCommand = createControllerCommand;
            _teamsCommunicationService = teamsCommunicationService;
            _overlayFactory = overlayFactory;
        }

        public async Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            string uuid = Guid.NewGuid().ToString();

            // The using block keeps the overlay shown through every await, controller creation
            // included. It disposes the overlay on every return path.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                bool resultFromCheckpoint = await _preloadResourcesCommand.ExecuteAsync(
                    Checkpoints.TeamsFindTeamScreen,
                    viewContext,
                    token,
                    PreloadMode.AskForRetry,
                    false);

                // A failed preload ends here, before any team request is sent.
                if (resultFromCheckpoint == false)
                {
                    return new OperationResult<TeamNavigationModel>();
                }

                var findTeamsOperation = await _teamsCommunicationService.FindMatchingTeamAsync(0, uuid, viewContext, token);

                // Both the token and the operation's own cancelled flag are checked, because
                // either can report cancellation. The status request is never sent after a
                // cancelled search.
                if (token.IsCancellationRequested || findTeamsOperation.IsCancelled)
                {
                    return new OperationResult<TeamNavigationModel>();
                }

                var myTeamStatusOperation = await _teamsCommunicationService.GetMyTeamStatusAsync(viewContext, token);

                if (token.IsCancellationRequested || myTeamStatusOperation.IsCancelled)
                {
                    return new OperationResult<TeamNavigationModel>();
                }

                FindTeamResult findTeamResult = findTeamsOperation.Result;
                MyTeamInfo status = myTeamStatusOperation.Result;

                var parameters = new FindTeamController.Parameters(findTeamResult, status, uuid);
                // Results are read only after both cancellation checks have passed. The controller
                // receives the search result, the status and the uuid through Parameters.
                return await _createControllerCommand.CreateAndAddControllerAsync<FindTeamController, FindTeamController.Parameters, TeamNavigationModel>(controller, parameters, null, null, viewContext, null, null, token, null);
            }
        }
    }
}
