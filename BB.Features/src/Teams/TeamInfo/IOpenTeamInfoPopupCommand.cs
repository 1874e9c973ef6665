/*
 * Opens the team info popup for a team id, yielding a navigation result.
 */
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamInfo
{
    public interface IOpenTeamInfoPopupCommand
    {
        Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, string teamId);
    }
}
