/*
 * Starts a store session for a coupon id within a view context and yields an OperationResult
 * holding the start-session response model.
 */
using System.Threading;
using BB.Controllers;
using BB.Features.Store.Models;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Store.Commands
{
    internal interface IStoreStartSessionCommand
    {
        Task<OperationResult<StoreStartSessionResponseModel>> ExecuteAsync(string couponUuid, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
