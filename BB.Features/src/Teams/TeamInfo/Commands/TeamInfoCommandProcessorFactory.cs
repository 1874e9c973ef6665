/*
 * Builds a team-info command processor for a view, either one bound to the viewed team or one
 * bound to an invitation. The factory receives the shared commands and services once and holds
 * them. It hands each new processor the subset it needs together with the per-view models passed
 * in. Every call therefore returns a fresh processor tied to those models.
 */
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.Switch;
using BB.Features.Teams.RequestsCenter.Models;

namespace BB.Features.Teams.TeamInfo.Commands
{
    internal class TeamInfoCommandProcessorFactory : ITeamInfoCommandProcessorFactory
    {
        private readonly ISwitchByInvitationCommand _switchByInvitationCommand;
        private readonly IJoinByInvitationCommand _joinByInvitationCommand;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOpenSwitchTeamPopupCommand _openSwitchTeamPopupCommand;
        private readonly IJoinTeamCommand _joinTeamCommand;

        public TeamInfoCommandProcessorFactory(ISwitchByInvitationCommand switchByInvitationCommand,
            IJoinByInvitationCommand joinByInvitationCommand,
            ITeamsEventDispatcher teamsEventDispatcher, 
            ITeamsCommunicationService teamsCommunicationService, 
            IOpenSwitchTeamPopupCommand openSwitchTeamPopupCommand,
            IJoinTeamCommand joinTeamCommand)
        {
            _switchByInvitationCommand = switchByInvitationCommand;
            _teamsEventDispatcher = teamsEventDispatcher;
            _teamsCommunicationService = teamsCommunicationService;
            _openSwitchTeamPopupCommand = openSwitchTeamPopupCommand;
            _joinByInvitationCommand = joinByInvitationCommand;
            _joinTeamCommand = joinTeamCommand;
        }

        /// <summary>
        /// The plain processor takes only the communication service, the popup command and the join
        /// command from the held dependencies.
        /// </summary>
        public ITeamInfoCommandProcessor CreateTeamInfoCommandProcessor(ViewTeamModel viewTeamModel)
        {
            return new TeamInfoCommandProcessor(viewTeamModel, _teamsCommunicationService, _openSwitchTeamPopupCommand, _joinTeamCommand);
        }

        /// <summary>
        /// Takes both models: the team and invitation ids come from invitationModel, while
        /// viewTeamModel still supplies the user's own team id for switching.
        /// </summary>
        public ITeamInfoCommandProcessor CreateTeamInfoByInviteCommandProcessor(ViewTeamModel viewTeamModel, TeamInvitationTemplateModel invitationModel)
        {
            return new TeamInfoByInviteCommandProcessor(
                viewTeamModel, 
                invitationModel,
                _switchByInvitationCommand,
                _joinByInvitationCommand,
                _teamsEventDispatcher,
                _teamsCommunicationService);
        }
    }
}
