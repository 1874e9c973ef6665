/*
 * Shows the reconnect required popup in a view context, awaitable and taking a cancellation token.
 */
namespace BB.Features.ErrorHandling
{
    using BB.Controllers;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IShowReconnectRequiredPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
