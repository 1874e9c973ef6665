/*
 * Shows the store info popup for a loot info model from a controller; the task carries no result
 * and the token can cancel it.
 */
using BB.Controllers;
using BB.Features.Store.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Commands
{
    internal interface IShowStoreInfoPopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, StoreLootInfoModel storeLootInfoModel, IViewContext viewContext, CancellationToken token);
    }
}
