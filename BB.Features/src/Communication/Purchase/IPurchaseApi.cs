/*
 * Purchase calls for a dauber by id, coins as a long, cards and bundles, each returning its own
 * response type.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Purchase.Model;

namespace BB.Features.Communication.Purchase
{
    public interface IPurchaseApi
    {
        Task<PurchaseResponse> PurchaseDauberAsync(int dauberId);
        Task<PurchaseResponse> PurchaseCoinsAsync(long coins);
        Task<PurchaseCardsResponse> PurchaseCardsAsync(
            int cardsCount, int cardCost, int shadowCardId, int inventoryRoundId, int[] eventIds, int roomId,
            int cityId, string gameId);
        /// <summary>
        /// Unlike the card purchase, the bundle purchase takes no city id and passes an untyped
        /// discount context object.
        /// </summary>
        Task<PurchaseBundleResponse> PurchaseBundleAsync(
            int bundleId, int cardCost, int shadowCardId, int inventoryRoundId, int[] eventIds, int roomId,
            string gameId, object cardDiscountContext);
    }
}
