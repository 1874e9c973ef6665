/*
 * Authenticated request that names only a market; MarketApi uses it to close the market.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Market.Common.Communication.Dto {
    internal class MarketRequestDto : AuthenticatedRequestBase {
        public int marketId;
    }
}
