/*
 * Wraps the exchange request in an OperationResult, adding a view context and a CancellationToken
 * to the three ids.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Joker.Communication
{
    interface IJokerExchangeCommand
    {
        Task<OperationResult<JokerExchangeResponseDto>> ExecuteAsync(int itemId, int featureId, int featureUid,
            IViewContext viewContext, CancellationToken token);
    }
}
