/*
 * Starts elite play from a view context. It can be cancelled by token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments
{
  public interface IPlayEliteCommand
  {
    Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
  }
}
