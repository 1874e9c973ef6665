/*
 * Builds an ITeamInfoCommandProcessor for a viewed team, either on its own or tied to the
 * invitation that led to it.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Models;

namespace BB.Features.Teams.TeamInfo.Commands
{
    internal interface ITeamInfoCommandProcessorFactory
    {
        ITeamInfoCommandProcessor CreateTeamInfoCommandProcessor(ViewTeamModel viewTeamModel);
        ITeamInfoCommandProcessor CreateTeamInfoByInviteCommandProcessor(ViewTeamModel viewTeamModel, TeamInvitationTemplateModel invitationModel);
    }
}
