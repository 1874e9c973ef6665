/*
 * Shows the update popup of the given UpdatePopupType in a view context, with a cancellation
 * token.
 */
namespace BB.Features.ErrorHandling
{
    using BB.Controllers;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IShowUpdatePopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token, UpdatePopupType type);
    }
}
