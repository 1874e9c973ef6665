/*
 * Sends the payment-flow RPCs through the shared request conveyor, filling in the session id and,
 * for initiate and redeem, the device's server platform name. Each method passes the conveyor a
 * factory that builds the request body, so values such as the session id are read only when the
 * conveyor invokes that factory. The three calls use different conveyor entry points: initiate
 * returns the bare response, event returns a UniformResponse, and redeem returns a raw ApiResponse
 * from an address that ignores error codes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Device;
using BB.Features.Communication.Payments.PaymentFlow.Model;

namespace BB.Features.Communication.Payments.PaymentFlow
{
    public class PaymentFlowApi : IPaymentFlowApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;
        private readonly IDeviceInfo _deviceInfo;

        private static readonly RpcAddress InitiateRpc = new RpcAddress(
            new ServerCommunicator(),
            "paymentFlow/initiate");

        /// <summary>
        /// Of the three payment-flow addresses, only this one sets IgnoreErrorCodes, and it is used
        /// with the raw request call in RedeemInternalAsync.
        /// </summary>
        private static readonly RpcAddress RedeemRpc = new RpcAddress(
            new ServerCommunicator(),
            "paymentFlow/redeem")
        {
            IgnoreErrorCodes = true
        };

        private static readonly RpcAddress EventRpc = new RpcAddress(
            new ServerCommunicator(),
            "paymentFlow/event");


        public PaymentFlowApi(ServerSession serverSession, IRequestConveyor conveyor, IDeviceInfo deviceInfo)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
            _deviceInfo = deviceInfo;
        }


        public Task<ApiResponse<RedeemResponse>> RedeemAsync(ulong transactionId, IDictionary<string, string> storeSpecificParams)
        {
            return RedeemInternalAsync(transactionId, storeSpecificParams);
        }

        public Task<ApiResponse<RedeemResponse>> RedeemAsync(IDictionary<string, string> storeSpecificParams)
        {
            // Passes a null transaction id, which is the only path that leaves
            // RedeemRequest.transaction_id unset.
            return RedeemInternalAsync(null, storeSpecificParams);
        }

        public Task<UniformResponse<EventResponse>> EventAsync(ulong transactionId, string name, string description = null)
        {
            // Captures the arguments, but the session id is read each time the conveyor invokes
            // this factory.
            Func<object> requestFactory = () => new EventRequest
            {
                sid = _serverSession.SessionId,
                transaction_id = transactionId,
                name = name,
                description = description
            };
            return _conveyor.MakeRequestSafeAsync<EventResponse>(
                EventRpc,
                requestFactory,
                new RequestExecutionParams(true));
        }

        public Task<InitiateResponse> InitiateAsync(int productId, string productSku, string purchaseType,
            string purchaseContext, Dictionary<string, object> context)
        {
            // The caller's context is copied into a new dictionary each time the factory runs.
            // Changes made before that run reach the body, and later ones do not. A null context
            // throws ArgumentNullException inside the factory rather than at this call.
            Func<object> requestFactory = () => new InitiateRequest
            {
                sid = _serverSession.SessionId,
                platform = _deviceInfo.ServerPlatformName,
                product_id = productId,
                product_sku = productSku,
                purchase_type = purchaseType,
                purchase_context = purchaseContext,
                context = new Dictionary<string, object>(context)
            };
            return _conveyor.MakeRequestAsync<InitiateResponse>(
                InitiateRpc,
                requestFactory,
                new RequestExecutionParams(false, true));
        }

        /// <summary>
        /// Shared body for both redeem overloads, differing only in whether transactionId is null.
        /// </summary>
        private Task<ApiResponse<RedeemResponse>> RedeemInternalAsync(ulong? transactionId,
            IDictionary<string, string> storeSpecificParams)
        {
            Func<object> requestFactory = () => new RedeemRequest
            {
                sid = _serverSession.SessionId,
                transaction_id = transactionId,
                platform = _deviceInfo.ServerPlatformName,
                payload = new Dictionary<string, string>(storeSpecificParams)
            };
            return _conveyor.MakeRawRequestAsync<RedeemResponse>(
                RedeemRpc,
                requestFactory,
                new RequestExecutionParams(false, true));
        }
    }
}
