/*
 * Internal market API in which every call is async and keyed by market id. It covers fetching
 * data, buying an offer by number with a hash, confirming or cancelling a take-or-leave promotion
 * by uuid, and closing. Cancelling returns the same DTO type as fetching.
 */
using System.Threading.Tasks;
using BB.Features.Market.Common.Communication.Dto;

namespace BB.Features.Market.Common.Communication
{
    internal interface IMarketApi
    {
        Task<MarketResponseDto> GetDataAsync(int marketId);
        Task<MarketPurchaseResponseDto> PurchaseAsync(int marketId, int offerNumber, string hash);
        Task ConfirmTakeOrLeavePromotionAsync(int marketId, string promoUuid);
        Task<MarketResponseDto> CancelTakeOrLeavePromotionAsync(int marketId, string promoUuid);
        Task CloseAsync(int marketId);
    }
}
