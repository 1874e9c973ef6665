/*
 * Authenticated request to buy one offer, identified by market id, offer number and the offer
 * hash.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Market.Common.Communication.Dto {
    internal class MarketPurchaseRequestDto : AuthenticatedRequestBase {
        public int marketId;
        public int offerNumber;
        public string hash;
    }
}
