/*
 * Authenticated purchase request that names the market and the offer to buy.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    class SaveUpMarketPurchaseRequestDto : AuthenticatedRequestBase
    {
        public int marketId;

        public int offerNumber { get; set; }
    }
}
