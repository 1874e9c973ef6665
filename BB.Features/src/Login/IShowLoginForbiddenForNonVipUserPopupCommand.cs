/*
 * Async command given a uri, a view context and a cancellation token, returning a Task with no
 * result.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Login
{
    public interface IShowLoginForbiddenForNonVipUserPopupCommand
    {
        Task ExecuteAsync(string uri, IViewContext viewContext, CancellationToken token);
    }
}
