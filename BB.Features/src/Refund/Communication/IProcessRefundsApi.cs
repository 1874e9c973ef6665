/*
 * Asynchronously processes refunds for one city and inventory round.
 */
using System.Threading.Tasks;

namespace BB.Features.Refund.Communication
{
    public interface IProcessRefundsApi
    {
        Task<ProcessRefundsResponse> ProcessAsync(int cityId, int inventoryRoundId);
    }
}
