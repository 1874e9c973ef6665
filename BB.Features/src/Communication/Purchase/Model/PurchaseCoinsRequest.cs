/*
 * Coin purchase request; amount is a long, as in PurchaseApi.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Purchase.Model
{
    public class PurchaseCoinsRequest : AuthenticatedRequestBase
    {
        public long amount;
    }
}
