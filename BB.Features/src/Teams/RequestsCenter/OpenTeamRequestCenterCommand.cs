/*
 * Opens the team request center from a calling controller. If no team is supplied, it first
 * fetches the current user's team info under a spinner overlay. It then preloads the
 * request-center resources under a second spinner. Finally it creates a
 * TeamRequestsCenterController as a child of the caller and returns that controller's
 * TeamNavigationModel result. At each stage, a stopped caller or a failed or cancelled step
 * returns a new OperationResult instead of continuing.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using Core;
using PackageAttributes;

namespace BB.Features.Teams.RequestsCenter 
{
    public class OpenTeamRequestCenterCommand : IOpenTeamRequestCenterCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IOverlayFactory _overlayFactory;

        public OpenTeamRequestCenterCommand(
            ICreateControllerCommand createControllerCommand,
            ITeamsCommunicationService teamsCommunicationService,
            IPreloadResourcesCommand preloadResourcesCommand,
            IOverlayFactory overlayFactory)
        {
            _createControllerCommand = createControllerCommand;
            _teamsCommunicationService = teamsCommunicationService;
            _preloadResourcesCommand = preloadResourcesCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(
            ControllerBase controller,
            IViewContext viewContext = null,
            bool openInvitationsTab = false)
        {
            // With no view context given, the overlay and the new controller use the calling
            // controller's context.
            viewContext = viewContext ?? controller.ViewContext;
            // Declared outside the using block so the fetch spinner is gone before the second
            // overload shows its own spinner.
            TeamModel teamModel;
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                var operationResult = await _teamsCommunicationService.GetMyTeamInfoAsync(controller.StopToken);
                // Either the caller being stopped or the service reporting cancellation ends the
                // flow here; disposing the using block also hides the spinner on this early
                // return.
                if (controller.StopToken.IsCancellationRequested || operationResult.IsCancelled)
                {
                    return new OperationResult<TeamNavigationModel>();
                }

                teamModel = operationResult.Result;
            }

            // Hands the fetched model to the overload that skips fetching.
            return await ExecuteAsync(controller, teamModel, viewContext, openInvitationsTab);
        }

        /// <summary>
        /// Entry point for callers that already hold a TeamModel; only the resource preload and
        /// controller creation run.
        /// </summary>
        public async Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(
            ControllerBase controller,
            TeamModel teamModel,
            IViewContext viewContext = null,
            bool openInvitationsTab = false)
        {
            viewContext = viewContext ?? controller.ViewContext;
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                // Loads the TeamsRequestCenter checkpoint in TryOnce mode, so the outcome is just
                // the returned success flag.
                var isSuccess = await _preloadResourcesCommand.ExecuteAsync(
                    Checkpoints.TeamsRequestCenter,
                    viewContext,
                    controller.StopToken,
                    PreloadMode.TryOnce,
                    false);
                // A failed preload is treated like a stop: the center is not opened.
                if (controller.StopToken.IsCancellationRequested || !isSuccess)
                {
                    return new OperationResult<TeamNavigationModel>();
                }
            }

            // Runs after the spinner has been disposed, so the popup is not shown under the
            // overlay.
            return await CreateAndAddControllerAsync(teamModel, controller, viewContext, openInvitationsTab, controller.StopToken);
        }

        /// <summary>
        /// openInvitationsTab arrives here as isInvitationTabFirst and is packed with the team into
        /// the controller's Parameters.
        /// </summary>
        private async Task<IOperationResult<TeamNavigationModel>> CreateAndAddControllerAsync(
            TeamModel teamModel,
            ControllerBase controller,
            IViewContext viewContext,
            bool isInvitationTabFirst,
            CancellationToken token)
        {
            var parameters = new TeamRequestsCenterController.Parameters(
                teamModel,
                isInvitationTabFirst);
            
            // Creates and adds the child controller; its TeamNavigationModel completion result is
            // returned unchanged to the caller.
            var operationResult = await _createControllerCommand
                .CreateAndAddControllerAsync<TeamRequestsCenterController, TeamRequestsCenterController.Parameters, TeamNavigationModel>(
                    controller,
                    parameters,
                    viewContext: viewContext,
                    cancellationToken: token);
            return operationResult;
        }
    }
}
