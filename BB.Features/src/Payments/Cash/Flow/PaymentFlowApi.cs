/*
 * Builds and sends the payment-flow requests that initiate a purchase, redeem it and record an
 * event, each to its own server RPC through the request conveyor. Every request carries the
 * current server session id, and initiate and redeem also carry the device's server platform name.
 * Both redeem overloads go through one private method that sends a nullable transaction id and
 * returns the raw API response for the caller to inspect.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Device;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;
using ApiCommunication.API.Infra.Conveyor;

namespace BB.Features.Payments.Cash.Flow
{
    public class PaymentFlowApi : IPaymentFlowApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;
        private readonly IDeviceInfo _deviceInfo;

        private static readonly RpcAddress InitiateRpc = new RpcAddress(new ServerCommunicator(), "paymentFlow/initiate")
        {
        };

        /// <summary>
        /// Only the redeem address sets IgnoreErrorCodes. Its response is returned raw, and
        /// OldPaymentVerifier reads the HTTP status and the result error code itself.
        /// </summary>
        private static readonly RpcAddress RedeemRpc = new RpcAddress(new ServerCommunicator(), "paymentFlow/redeem")
        {
            IgnoreErrorCodes = true
        };

        private static readonly RpcAddress EventRpc = new RpcAddress(new ServerCommunicator(), "paymentFlow/event")
        {
        };

        public PaymentFlowApi(ServerSession serverSession, IRequestConveyor conveyor, IDeviceInfo deviceInfo)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Both public redeem overloads share RedeemInternalAsync; this one passes the known
        /// transaction id, and the other passes null so the request goes out without one.
        /// </summary>
        public Task<ApiResponse<RedeemResponse>> RedeemAsync(ulong transactionId, IDictionary<string, string> storeSpecificParams)
        {
            return RedeemInternalAsync(transactionId, storeSpecificParams);
        }

        public Task<ApiResponse<RedeemResponse>> RedeemAsync(IDictionary<string, string> storeSpecificParams)
        {
            return RedeemInternalAsync(null, storeSpecificParams);
        }

        /// <summary>
        /// The request is built in a local function handed to the conveyor as a factory, so the
        /// session id is read when the conveyor runs it rather than when EventAsync is called. It
        /// is sent through MakeRequestSafeAsync with an object result, and the caller gets a plain
        /// Task.
        /// </summary>
        public Task EventAsync(ulong transactionId, string name, string description = null)
        {
            object BuildRequest()
            {
                return new EventRequest
                {
                    sid = _serverSession.SessionId,
                    transaction_id = transactionId,
                    name = name,
                    description = description
                };
            }
            return _conveyor.MakeRequestSafeAsync<object>(EventRpc, () => BuildRequest(), new RequestExecutionParams(true));
        }

        public Task<InitiateResponse> InitiateAsync(
            int productId,
            string productSku,
            string purchaseType,
            string purchasePrice,
            string purchaseCurrencyCode,
            string formattedPrice,
            string purchaseContext,
            Dictionary<string, object> context
        )
        {
            // The caller's context is copied before the price fields are added, so the passed
            // dictionary is left unchanged. Add throws if the context already holds
            // purchase_price, purchase_currency_code or formatted_price.
            var contextToSend = new Dictionary<string, object>(context);
            contextToSend.Add("purchase_price", purchasePrice);
            contextToSend.Add("purchase_currency_code", purchaseCurrencyCode);
            contextToSend.Add("formatted_price", formattedPrice);

            object BuildRequest()
            {
                return new InitiateRequest
                {
                    sid = _serverSession.SessionId,
                    platform = _deviceInfo.ServerPlatformName,
                    product_id = productId,
                    product_sku = productSku,
                    purchase_type = purchaseType,
                    purchase_context = purchaseContext,
                    context = contextToSend
                };
            }

            return _conveyor.MakeRequestAsync<InitiateResponse>(InitiateRpc, () => BuildRequest(), new RequestExecutionParams(false, true));
        }

        /// <summary>
        /// Each build copies the store parameters into a new dictionary, so the request does not
        /// share the caller's instance. MakeRawRequestAsync hands back the ApiResponse wrapper
        /// rather than only the response data.
        /// </summary>
        private Task<ApiResponse<RedeemResponse>> RedeemInternalAsync(ulong? transactionId, IDictionary<string, string> storeSpecificParams)
        {
            object BuildRequest()
            {
                return new RedeemRequest
                {
                    sid = _serverSession.SessionId,
                    transaction_id = transactionId,
                    platform = _deviceInfo.ServerPlatformName,
                    payload = new Dictionary<string, string>(storeSpecificParams)
                };
            }
            return _conveyor.MakeRawRequestAsync<RedeemResponse>(RedeemRpc, BuildRequest, new RequestExecutionParams(false, true));
        }
    }
}
