/*
 * Opens the team request center from a controller, optionally for a given team. Both overloads
 * default viewContext to null and openInvitationsTab to false.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Teams.RequestsCenter
{
    public interface IOpenTeamRequestCenterCommand
    {
        Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, IViewContext viewContext = null, bool openInvitationsTab = false);
        Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, TeamModel teamModel, IViewContext viewContext = null, bool openInvitationsTab = false);
    }
}
