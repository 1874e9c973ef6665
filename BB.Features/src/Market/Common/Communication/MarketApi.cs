/*
 * Wraps the five market RPC endpoints. Each method hands the request conveyor a fixed RpcAddress
 * and a lambda that builds the request DTO. Because the session id is read inside that lambda, it
 * is taken from ServerSession when the conveyor invokes the lambda, not when the method is called.
 * Confirm and close request an object response and expose it only as a plain Task, while purchase,
 * getData and cancel return typed DTOs that MarketCommunicationService converts into models.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Market.Common.Communication.Dto;
using Core.Http;

namespace BB.Features.Market.Common.Communication {
    internal class MarketApi : IMarketApi {
        /// <summary>
        /// The addresses are static, so every MarketApi instance shares them; each endpoint gets
        /// its own ServerCommunicator and uses normal request placement.
        /// </summary>
        private static readonly RpcAddress PurchaseRpc = new RpcAddress(new ServerCommunicator(), "market/purchaseOffer", RequestPlacement.normal);
        private static readonly RpcAddress ConfirmTakeOrLeavePromoRpc = new RpcAddress(new ServerCommunicator(), "market/takeOrLeaveShown", RequestPlacement.normal);
        private static readonly RpcAddress CancelTakeOrLeavePromoRpc = new RpcAddress(new ServerCommunicator(), "market/takeOrLeaveCancel", RequestPlacement.normal);
        private static readonly RpcAddress CloseRpc = new RpcAddress(new ServerCommunicator(), "market/close", RequestPlacement.normal);
        private static readonly RpcAddress GetDataRpc = new RpcAddress(new ServerCommunicator(), "market/getData", RequestPlacement.normal);

        /// <summary>
        /// Read only inside the request lambdas, so the id used is whatever the session holds when
        /// the request is built.
        /// </summary>
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public MarketApi(ServerSession serverSession, IRequestConveyor conveyor) {
            _serverSession = serverSession;
            _requestConveyor = conveyor;
        }

        /// <summary>
        /// The hash is passed through unchanged next to the market id and offer number.
        /// </summary>
        public Task<MarketPurchaseResponseDto> PurchaseAsync(int marketId, int offerNumber, string hash) {
            return _requestConveyor.MakeRequestAsync<MarketPurchaseResponseDto>(
                PurchaseRpc, 
                () => {
                    return new MarketPurchaseRequestDto {
                        sid = _serverSession.SessionId,
                        marketId = marketId,
                        offerNumber = offerNumber,
                        hash = hash,
                    };
                });
        }

        public Task ConfirmTakeOrLeavePromotionAsync(int marketId, string promoUuid) {
            // The response is requested as object and returned as a Task with no result, so
            // callers only learn whether the call completed.
            return _requestConveyor.MakeRequestAsync<object>(
                ConfirmTakeOrLeavePromoRpc,
                () => {
                    return new MarketConfirmPromotionRequestDto {
                        sid = _serverSession.SessionId,
                        marketId = marketId,
                        promoUuid = promoUuid,
                    };
                });
        }

        public Task CloseAsync(int marketId) {
            return _requestConveyor.MakeRequestAsync<object>(
                CloseRpc,
                () => {
                    return new MarketRequestDto {
                        sid = _serverSession.SessionId,
                        marketId = marketId,
                    };
                });
        }

        /// <summary>
        /// The typed MarketResponseDto lets the service turn the reply into a MarketModel.
        /// </summary>
        public Task<MarketResponseDto> GetDataAsync(int marketId) {
            return _requestConveyor.MakeRequestAsync<MarketResponseDto>(
                GetDataRpc,
                () => {
                    return new MarketPurchaseRequestDto {
                        sid = _serverSession.SessionId,
                        marketId = marketId,
                    };
                });
        }

        /// <summary>
        /// Unlike confirm, cancel returns the market state, so the caller gets the market as it
        /// stands after the promotion is cancelled.
        /// </summary>
        public Task<MarketResponseDto> CancelTakeOrLeavePromotionAsync(int marketId, string promoUuid) {
            return _requestConveyor.MakeRequestAsync<MarketResponseDto>(
                CancelTakeOrLeavePromoRpc,
                () => {
                    return new MarketConfirmPromotionRequestDto {
                        sid = _serverSession.SessionId,
                        marketId = marketId,
                        promoUuid = promoUuid,
                    };
                });
        }
    }
}
