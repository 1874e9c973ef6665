/*
 * Server reply with a status and a market; MarketConverter reads the market only when the status
 * is Success.
 */
using BB.Features.Market.Common.Models;

namespace BB.Features.Market.Common.Communication.Dto {
    internal class MarketResponseDto {
        public MarketResponseStatus status;
        public MarketDto market;
    }
}
