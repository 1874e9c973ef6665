/*
 * Turns MarketApi calls into IOperationResult values through the helpers of
 * SaveUpCommunicationServiceBase. Calls that return market data go through CallAndConvertAsync
 * with a MarketConverter method and the caller's view context. Confirm and close, whose replies
 * carry no data, go through CallAsync and take no view context. Each call passes its own fixed
 * request id and the caller's cancellation token, and wraps the API call in a lambda so the base
 * class decides when to invoke it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Market.Common.Communication.Dto;
using BB.Features.Market.Common.Models;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.Market.Common.Communication {
    internal class MarketCommunicationService : SaveUpCommunicationServiceBase, IMarketCommunicationService {
        /// <summary>
        /// One id per market endpoint, passed to the base helpers with each call.
        /// </summary>
        private const int PurchaseRequestId = 120001;
        private const int ConfirmTakeOrLeavePromotionRequestId = 120002;
        private const int CloseRequestId = 120003;
        private const int GetDataRequestId = 120004;
        private const int CancelTakeOrLeavePromotionRequestId = 120006;

        private readonly IMarketApi _marketApi;
        /// <summary>
        /// Supplies the method groups that map each response DTO into its model.
        /// </summary>
        private readonly IMarketConverter _dataConverter;

        public MarketCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, 
            IMarketApi marketApi,
            IMarketConverter dataConverter)  : base(networkExecutionStrategyBuilderFactory) {
            _marketApi = marketApi;
            _dataConverter = dataConverter;
        }

        public Task<IOperationResult<MarketResponseModel<MarketModel>>> GetDataAsync(
            int marketId, IViewContext viewContext, CancellationToken token) {
            // MarketConverter maps a non-Success status to MarketResponseModel.CreateFail, so a
            // market the server refuses shows up inside the converted model rather than as a
            // missing one.
            return CallAndConvertAsync(
                () => _marketApi.GetDataAsync(marketId),
                _dataConverter.ConvertToMarketResponseModel,
                GetDataRequestId,
                viewContext,
                token);
        }

        public Task<IOperationResult<MarketResponseModel<
                MarketSuccessPurchaseModel, 
                MarketFailedPurchaseModel, 
                MarketPurchaseStatus>>> 
            PurchaseMarketOfferAsync(int marketId, int offerNumber, 
            string hash,
            IViewContext viewContext, 
            CancellationToken token) {
            // The converted result keeps the server's MarketPurchaseStatus on both the success and
            // the failure branch.
            return CallAndConvertAsync(
                () => _marketApi.PurchaseAsync(marketId, offerNumber, hash),
                _dataConverter.ConvertToMarketPurchaseModel,
                PurchaseRequestId,
                viewContext, 
                token);
        }

        public Task<IOperationResult> ConfirmTakeOrLeavePromotionAsync(int marketId, string promoUuid, CancellationToken token) {
            // No converter and no view context: the result reports only whether the call went
            // through.
            return CallAsync(
                () => _marketApi.ConfirmTakeOrLeavePromotionAsync(marketId, promoUuid), 
                ConfirmTakeOrLeavePromotionRequestId, 
                token);
        }

        public Task<IOperationResult> CloseMarketAsync(int marketId, CancellationToken token) {
            return CallAsync(
                () => _marketApi.CloseAsync(marketId), 
                CloseRequestId, 
                token);
        }

        /// <summary>
        /// Shares ConvertToMarketResponseModel with GetDataAsync because the cancel endpoint also
        /// answers with a MarketResponseDto.
        /// </summary>
        public Task<IOperationResult<MarketResponseModel<MarketModel>>>
            CancelTakeOrLeavePromotionAsync(int marketId, string promoUuid,
            IViewContext viewContext, CancellationToken token) {
            return CallAndConvertAsync(
                () => _marketApi.CancelTakeOrLeavePromotionAsync(marketId, promoUuid),
                _dataConverter.ConvertToMarketResponseModel,
                CancelTakeOrLeavePromotionRequestId,
                viewContext, 
                token);
        }
    }
}
