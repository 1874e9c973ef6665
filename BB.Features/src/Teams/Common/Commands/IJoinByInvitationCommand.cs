/*
 * Joins a team by invitation id and team id, returning a join result in an operation result; the
 * call is cancellable by token.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using Core;

namespace BB.Features.Teams.Common.Commands
{
    public interface IJoinByInvitationCommand
    {
        Task<IOperationResult<JoinTeamResult>> ExecuteAsync(string invitationId, string teamId, IViewContext viewContext, System.Threading.CancellationToken token);
    }
}
