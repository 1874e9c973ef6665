/*
 * Internal service that wraps market calls in IOperationResult, and every call takes a
 * cancellation token. Data fetches, purchases and promotion cancellation also take a view context
 * and return typed market response models. Confirm and close take no view context and return an
 * untyped result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Market.Common.Models;
using Core;

namespace BB.Features.Market.Common.Communication
{
    internal interface IMarketCommunicationService
    {
        Task<IOperationResult<MarketResponseModel<MarketModel>>> GetDataAsync(int marketId, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// The three type arguments give the success purchase model, the failed purchase model and
        /// the purchase status, in that order.
        /// </summary>
        Task<IOperationResult<MarketResponseModel<MarketSuccessPurchaseModel,
                MarketFailedPurchaseModel,
                MarketPurchaseStatus>>>
            PurchaseMarketOfferAsync(int marketId, int offerNumber, string hash, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult> ConfirmTakeOrLeavePromotionAsync(int marketId, string promoUuid, CancellationToken token);

        Task<IOperationResult> CloseMarketAsync(int marketId, CancellationToken token);

        Task<IOperationResult<MarketResponseModel<MarketModel>>> CancelTakeOrLeavePromotionAsync(int marketId, string promoUuid, IViewContext viewContext, CancellationToken token);
    }
}
