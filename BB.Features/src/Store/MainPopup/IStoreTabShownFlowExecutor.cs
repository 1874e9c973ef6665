/*
 * Runs the flow for a store tab being shown, given a controller, the tab and a view context; the
 * token can cancel it.
 */
using BB.Controllers;
using BB.Features.Store.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.MainPopup
{
    internal interface IStoreTabShownFlowExecutor
    {
        Task ExecuteAsync(ControllerBase controller, StoreTab tab, IViewContext viewContext, CancellationToken token);
    }
}
