/*
 * Handles a bonus collection failure given its integer error code, a view context and a token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Bonuses.Commands
{
    public interface ICollectBonusErrorHandler
    {
        Task HandleAsync(int errorCode, IViewContext viewContext, CancellationToken token);
    }
}
