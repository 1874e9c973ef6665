/*
 * Checks for a store update within an existing session. It sends the session id and any coupon
 * ids, and yields an OperationResult carrying a StoreModel.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Store.Models;
using Core;

namespace BB.Features.Store.Commands
{
    internal interface IStoreCheckUpdateCommand
    {
        Task<OperationResult<StoreModel>> ExecuteAsync(string sessionUuid, IEnumerable<string> couponUuids, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
