/*
 * Opens the team info popup for an invitation from a controller and view context, yielding a
 * navigation result.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamInfo
{
    internal interface IOpenTeamInfoByInvitePopupCommand
    {
        Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, TeamInvitationTemplateModel invitationModel);
    }
}
