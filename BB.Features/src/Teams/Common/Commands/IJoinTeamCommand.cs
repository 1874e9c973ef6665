/*
 * Joins a team by its id alone, returning the join result in an operation result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;

namespace BB.Features.Teams.Common.Commands
{
    public interface IJoinTeamCommand
    {
        Task<IOperationResult<JoinTeamResult>> ExecuteAsync(string teamId, IViewContext viewContext, System.Threading.CancellationToken token);
    }
}
