/*
 * Gets the active special events response wrapped in an OperationResult. Unlike the API call, it
 * takes a view context and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.SpecialEvents.Communication
{
    internal interface ISpecialEventsCommunicationService
    {
        Task<OperationResult<GetActiveSpecialEventsResponse>> GetActiveSpecialEventsAsync(
            IViewContext viewContext,
            CancellationToken token);
    }
}
