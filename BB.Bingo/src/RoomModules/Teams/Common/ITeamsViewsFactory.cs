/*
 * Creates the teams state view asynchronously and cancellably, wrapped in an OperationResult.
 */
using BB.Bingo.RoomModules.Teams.RoundSummary.Views;
using Core;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Bingo.RoomModules.Teams.Common
{
    public interface ITeamsViewsFactory
    {
        Task<OperationResult<ITeamsStateView>> CreateTeamsStateViewAsync(CancellationToken token);
    }
}
