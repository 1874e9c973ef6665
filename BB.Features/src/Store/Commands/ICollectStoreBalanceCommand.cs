/*
 * Collects the store balance asynchronously within a view context and reports the outcome as an
 * IOperationResult.
 */
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Commands
{
    public interface ICollectStoreBalanceCommand
    {
        Task<IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
