/*
 * Contract for a command that gets free spins forever coins, taking a view context and a
 * cancellation token and returning an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Slots.Features.FreeSpinsForever.Common.Commands
{
    public interface IGetFreeSpinsForeverCoinsCommand
    {
        Task<IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
