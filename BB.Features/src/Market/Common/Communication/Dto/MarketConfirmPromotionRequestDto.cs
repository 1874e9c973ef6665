/*
 * Authenticated request naming a market and one of its promotions by UUID; MarketApi sends it both
 * to confirm and to cancel a take-or-leave promotion.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Market.Common.Communication.Dto {
    internal class MarketConfirmPromotionRequestDto : AuthenticatedRequestBase {
        public int marketId;
        public string promoUuid;
    }
}
