/*
 * Loads exchange items for a feature id as an OperationResult array, taking a view context and a
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Joker.Communication
{
    interface IJokerGetDataCommand
    {
        Task<OperationResult<JokerExchangeItemModel[]>> ExecuteAsync(
            int featureId,
            IViewContext viewContext,
            CancellationToken token);
    }
}
