/*
 * Asynchronously fetches a bool indication status for ingredient requests, wrapped in an operation
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Chef.External.Bsn
{
    public interface IGetIngredientRequestsIndicationStatusCommand
    {
        Task<IOperationResult<bool>> ExecuteAsync(CancellationToken token);
    }
}
