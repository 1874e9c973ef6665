/*
 * Declares an asynchronous, cancellable command that shows the collection pass expired popup
 * within a view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.CollectionPass.ExpiredPopup
{
    public interface IShowCollectionPassExpirePopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
