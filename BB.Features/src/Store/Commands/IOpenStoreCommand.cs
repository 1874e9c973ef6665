/*
 * Opens the store on a tab from a controller, with an opening context. The view context defaults
 * to null, and the outcome comes back as an IOperationResult.
 */
using Core;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;

namespace BB.Features.Store.Commands
{
    public interface IOpenStoreCommand
    {
        Task<IOperationResult> ExecuteAsync(ControllerBase controller, StoreTab tab, StoreOpeningContext openingContext, IViewContext viewContext = null);
    }
}
