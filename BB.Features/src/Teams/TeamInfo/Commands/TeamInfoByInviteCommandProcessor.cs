/*
 * Carries out the team-info actions when the team was reached through an invitation, so team and
 * invitation ids come from the invitation model rather than from the viewed team. Join and switch
 * go to invitation-specific commands. Cancel goes to the communication service and then raises a
 * cancel-invitation event carrying the same invitation model. Both models are fixed at
 * construction, so each instance serves one invitation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.Switch;
using BB.Features.Teams.RequestsCenter.Models;
using Core;

namespace BB.Features.Teams.TeamInfo.Commands
{
    internal class TeamInfoByInviteCommandProcessor : ITeamInfoCommandProcessor
    {
        private readonly ViewTeamModel _viewTeamModel;
        private readonly TeamInvitationTemplateModel _invitationModel;
        private readonly ISwitchByInvitationCommand _switchByInvitationCommand;
        private readonly IJoinByInvitationCommand _joinByInvitationCommand;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;
        private readonly ITeamsCommunicationService _teamsCommunicationService;

        public TeamInfoByInviteCommandProcessor(
            ViewTeamModel viewTeamModel, 
            TeamInvitationTemplateModel invitationModel,
            ISwitchByInvitationCommand switchByInvitationCommand, 
            IJoinByInvitationCommand joinByInvitationCommand,
            ITeamsEventDispatcher teamsEventDispatcher, 
            ITeamsCommunicationService teamsCommunicationService)
        {
            _viewTeamModel = viewTeamModel;
            _invitationModel = invitationModel;
            _switchByInvitationCommand = switchByInvitationCommand;
            _joinByInvitationCommand = joinByInvitationCommand;
            _teamsEventDispatcher = teamsEventDispatcher;
            _teamsCommunicationService = teamsCommunicationService;
        }

        /// <summary>
        /// Awaits the invitation join command with the invited team's id, not the viewed team's.
        /// </summary>
        public async Task<IOperationResult<JoinTeamResult>> JoinTeamAsync(IViewContext viewContext, CancellationToken token)
        {
            var teamId = _invitationModel.Team.Id;
            var invitationId = _invitationModel.Invitation.InvitationId;
            return await _joinByInvitationCommand.ExecuteAsync(invitationId, teamId, viewContext, token);
        }

        public Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(bool isPrivate, ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var myTeamId = _viewTeamModel.MyTeam.TeamId;
            var team = _invitationModel.Team;
            var invitationId = _invitationModel.Invitation.InvitationId;
            // Pairs the user's current team id from the view model with the invited team's id,
            // name and privacy flag taken from the invitation.
            var swithModel = new CommonModules.Switch.Models.SwitchTeamModel(myTeamId, team.Id, team.Name, team.IsPrivate);
            return _switchByInvitationCommand.ExecuteAsync(swithModel, invitationId, controller, viewContext);
        }

        public async Task<IOperationResult> CancelRequestAsync(IViewContext viewContext, CancellationToken token)
        {
            var invitationId = _invitationModel.Invitation.InvitationId;
            var result = await _teamsCommunicationService.CancelRequestByInvitationAsync(invitationId, viewContext, token);

            // The event is dispatched only when neither the caller's token nor the service result
            // reports cancellation. A failed but not cancelled result still reaches the dispatch,
            // because only cancellation is checked here. Either way the service result is returned
            // unchanged.
            if (token.IsCancellationRequested || result.IsCancelled)
            {
                return result;
            }

            _teamsEventDispatcher.DispatchCancelInvitation(_invitationModel);
            return result;
        }
    }
}
