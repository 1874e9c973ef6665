/*
 * Handles a click on the locked teams badge asynchronously with a view context.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Teams.Common
{
    public interface ITeamsLockedBadgeClickHandler
    {
        Task HandleAsync(IViewContext viewContext, System.Threading.CancellationToken token);
    }
}
