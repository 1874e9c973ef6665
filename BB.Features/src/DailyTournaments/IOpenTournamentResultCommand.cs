/*
 * Opens the tournament result for a controller and returns a TournamentControllerResult of Close
 * or Play.
 */
using BB.Controllers;
using Core;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments
{
  public interface IOpenTournamentResultCommand
  {
    Task<OperationResult<TournamentControllerResult>> ExecuteAsync(ControllerBase controller, IViewContext viewContext);
  }
}
