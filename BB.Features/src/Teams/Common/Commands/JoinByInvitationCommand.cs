/*
 * Accepts a team invitation through the teams communication service while a spinner overlay covers
 * the view. If the server answers that the team is already full, it shows the team-is-full popup
 * and then returns the join result. ExecuteAsync always runs the join before the popup, so the
 * popup opens only after the spinner has been disposed. Cancellation through the caller's token or
 * the service's operation skips the popup and returns a new default OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using Core;
using Monosyne;

namespace BB.Features.Teams.Common.Commands {
    internal class JoinByInvitationCommand : IJoinByInvitationCommand {
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamsPathResolver _teamsPathResolver;
        private readonly IOverlayFactory _overlayFactory;

        public JoinByInvitationCommand(
            ITeamsCommunicationService teamsCommunicationService,
            IShowPopupCommand showPopupCommand,
            ITeamsPathResolver teamsPathResolver,
            IOverlayFactory overlayFactory) {
            _teamsCommunicationService = teamsCommunicationService;
            _showPopupCommand = showPopupCommand;
            _teamsPathResolver = teamsPathResolver;
            _overlayFactory = overlayFactory;
        }

        public async Task<IOperationResult<JoinTeamResult>> ExecuteAsync(string invitationId, string teamId, IViewContext viewContext, CancellationToken token) {
            var operation = await AcceptInvitationAsync(invitationId, teamId, viewContext, token);
            // The token is checked as well as the operation, because the caller may cancel after
            // the service has already finished. In either case the caller gets no join outcome and
            // sees no popup.
            if (token.IsCancellationRequested || operation.IsCancelled) return new OperationResult<JoinTeamResult>();
            if (operation.Result == JoinTeamResult.TeamIsAlreadyFull) {
                await ShowTeamIsFullPopupAsync(viewContext, token);
            }

            return operation;
        }
        
        private async Task<IOperationResult<JoinTeamResult>> AcceptInvitationAsync(string invitationId, string teamId, IViewContext viewContext, CancellationToken stopToken) {
            // The using block disposes the spinner when the awaited join completes or throws, so
            // the overlay does not outlive the request.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay)) {
                return await _teamsCommunicationService.JoinByInvitationAsync(invitationId, teamId, viewContext, stopToken);
            }
        }

        private async Task ShowTeamIsFullPopupAsync(IViewContext viewContext, CancellationToken stopToken) {
            await _showPopupCommand.CreateAndShowPopupAsync<ITeamIsFullPopup, Unit>(
                _teamsPathResolver.ResolveTeamIsFullErrorPopupPath(),
                viewContext,
                stopToken,
                null,
                new TeamsShowingBehavior()
            );
        }
    }
}
