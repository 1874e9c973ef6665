/*
 * Turns market server DTOs into client models: a whole market response, a purchase response and a
 * single market.
 */
using BB.Features.Market.Common.Communication.Dto;
using BB.Features.Market.Common.Models;

namespace BB.Features.Market.Common.Communication
{
    internal interface IMarketConverter
    {
        MarketResponseModel<MarketModel> ConvertToMarketResponseModel(MarketResponseDto dto);
        /// <summary>
        /// The purchase result has three type arguments: a success model, a failed model and a
        /// MarketPurchaseStatus.
        /// </summary>
        MarketResponseModel<MarketSuccessPurchaseModel, MarketFailedPurchaseModel, MarketPurchaseStatus> ConvertToMarketPurchaseModel(MarketPurchaseResponseDto dto);
        MarketModel ConvertToMarketModel(MarketDto dto);
    }
}
