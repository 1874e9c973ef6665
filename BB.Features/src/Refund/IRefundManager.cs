/*
 * Requests a credits refund for one round and purchase, and claims refunds through a controller
 * and an optional view context.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Refund
{
    public interface IRefundManager
    {
        Task RequestCreditsRefundAsync(int cityId, int inventoryRoundId, int sfsId, string roundPurchaseId, CancellationToken token);
        Task ClaimCreditsRefundAsync(ControllerBase controller, IViewContext viewContext = null);
    }
}
