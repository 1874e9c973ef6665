/*
 * Fetches the active special events for a view context as a read-only list of
 * SpecialEventModelBase, wrapped in an OperationResult, and honours a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SpecialEvents.Infrastructure;
using Core;

namespace BB.Features.SpecialEvents.Communication
{
    internal interface IGetActiveSpecialEventsCommand
    {
        Task<OperationResult<IReadOnlyList<SpecialEventModelBase>>> ExecuteAsync(IViewContext viewContext,
            CancellationToken token);
    }
}
