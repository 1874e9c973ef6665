/*
 * Runs the confirm-then-switch flow for joining a team through an invitation. ExecuteAsync fetches
 * the current team under a spinner, shows SwitchTeamController with a SwitchTeamViewModel, and
 * continues only if that controller is not cancelled. SwitchByInvitationAsync then leaves the
 * current team and accepts the invitation under one spinner, and HandleSwitchResultAsync shows the
 * full-team popup when needed. Any cancellation of the controller's StopToken returns a freshly
 * constructed OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CommonModules.Switch
{
    internal class SwitchByInvitationCommand : ISwitchByInvitationCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamsPathResolver _teamsPathResolver;

        public SwitchByInvitationCommand(ICreateControllerCommand createControllerCommand,
            ITeamsCommunicationService teamsCommunicationService, IOverlayFactory overlayFactory,
            IShowPopupCommand showPopupCommand, ITeamsPathResolver teamsPathResolver)
        {
            _createControllerCommand = createControllerCommand;
            _teamsCommunicationService = teamsCommunicationService;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _teamsPathResolver = teamsPathResolver;
        }

        /// <summary>
        /// invitationId is only forwarded to the service, together with model.NewTeamId as the team
        /// id.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> ExecuteAsync(SwitchTeamModel model, string invitationId, ControllerBase controller,
            IViewContext viewContext)
        {
            var token = controller.StopToken;

            OperationResult<TeamModel> getCurrentTeamOperation;
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                getCurrentTeamOperation = await _teamsCommunicationService.GetMyTeamInfoAsync(token, viewContext);

                if (getCurrentTeamOperation.IsCancelled || token.IsCancellationRequested)
                {
                    return new OperationResult<JoinTeamResult>();
                }
            }

            var viewModel = new SwitchTeamViewModel(getCurrentTeamOperation.Result.Name, model.NewTeamName, model.IsPrivate);
            // A cancelled confirmation, whether it comes from the popup or from the StopToken,
            // ends the flow before anything is sent to the service.
            var switchTeamControllerResult = await _createControllerCommand.CreateAndAddControllerAsync<SwitchTeamController, SwitchTeamViewModel, Unit>(controller, viewModel, viewContext: viewContext, cancellationToken: token);

            if (switchTeamControllerResult.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<JoinTeamResult>();
            }

            return await SwitchByInvitationAsync(invitationId, model.NewTeamId, viewContext, token);
        }

        private async Task<IOperationResult<JoinTeamResult>> SwitchByInvitationAsync(string invitationId, string teamId, IViewContext viewContext, CancellationToken token)
        {
            using (var childViewContext = viewContext.CreateChild())
            {
                IOperationResult<JoinTeamResult> acceptOperation;
                // Leave and accept share one spinner, so the overlay stays up across both calls.
                using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
                {
                    // Order matters: the current team is left before the invitation is accepted.
                    // Only cancellation stops the flow here; any leave result that is not
                    // cancelled goes on to the accept call, whatever it contains.
                    var leaveTeamOperation = await _teamsCommunicationService.LeaveTeamAsync(childViewContext, token);

                    if (leaveTeamOperation.IsCancelled || token.IsCancellationRequested)
                    {
                        return new OperationResult<JoinTeamResult>();
                    }
                    
                    acceptOperation = await _teamsCommunicationService.SwitchByInvitationAsync(invitationId, teamId, childViewContext, token);
                    if (token.IsCancellationRequested || acceptOperation.IsCancelled)
                    {
                        return new OperationResult<JoinTeamResult>();
                    }
                }

                // This runs after the spinner is removed. A cancellation while the full-team popup
                // is up replaces the accept result with a default one.
                await HandleSwitchResultAsync(viewContext, acceptOperation, token);

                if (token.IsCancellationRequested)
                {
                    return new OperationResult<JoinTeamResult>();
                }

                // The accept result is returned as is, TeamIsFull included, so the caller decides
                // what to do next.
                return acceptOperation;
            }
        }

        private async Task HandleSwitchResultAsync(IViewContext viewContext,
            IOperationResult<JoinTeamResult> switchTeamOperation, System.Threading.CancellationToken token)
        {
            // Only a completed result equal to TeamIsFull shows the popup; this flow dispatches no
            // background sound event.
            if (switchTeamOperation.IsCompleted && switchTeamOperation.Result == JoinTeamResult.TeamIsFull)
            {
                await _showPopupCommand.CreateAndShowPopupAsync<ITeamIsFullPopup, Unit>(_teamsPathResolver.ResolveTeamIsFullErrorPopupPath(), viewContext, token, showingBehavior: new TeamsShowingBehavior());
            }
        }
    }
}
