/*
 * Client for the three payment flow RPCs on the app server: initiate a transaction, redeem it, and
 * report events for it. Each call passes the request conveyor an RPC address, a factory that
 * builds the request DTO with the current session id and device platform, and execution options.
 * Initiate and redeem use MakeRequestAsync, while events use MakeRequestSafeAsync.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Exceptions;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;
using BB.Device;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Communication
{
    public class AppServerCashApi : IAppServerCashApi
    {
        /// <summary>
        /// Static addresses shared by all instances; each pairs its own ServerCommunicator with a
        /// server path.
        /// </summary>
        private static readonly RpcAddress InitiateRpc = new RpcAddress(new ServerCommunicator(), "paymentFlow/initiate");
        private static readonly RpcAddress RedeemRpc = new RpcAddress(new ServerCommunicator(), "paymentFlow/redeem");
        private static readonly RpcAddress EventRpc = new RpcAddress(new ServerCommunicator(), "paymentFlow/event");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;
        private readonly IDeviceInfo _deviceInfo;
        
        public AppServerCashApi(
            ServerSession serverSession,
            IRequestConveyor conveyor,
            IDeviceInfo deviceInfo)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
            _deviceInfo = deviceInfo;
        }

        public Task<InitiateResponse> InitiateAsync(
            int productId,
            string productSku,
            string purchaseType,
            string purchasePrice,
            string purchaseCurrencyCode,
            string formattedPrice,
            string purchaseContext,
            IDictionary<string, object> context,
            CancellationToken token)
        {
            // The request is built inside a factory lambda, so the session id and platform are
            // read when the conveyor invokes it, not when this method is called.
            return _conveyor.MakeRequestAsync<InitiateResponse>(
                InitiateRpc,
                () =>
                {
                    // Copies the caller's context before adding the price fields, so the caller's
                    // dictionary is left unchanged. Any existing purchase_price,
                    // purchase_currency_code or formatted_price key is overwritten by the indexer.
                    // A null context throws when the factory runs.
                    var augmentedContext = new Dictionary<string, object>(context)
                    {
                        ["purchase_price"] = purchasePrice,
                        ["purchase_currency_code"] = purchaseCurrencyCode,
                        ["formatted_price"] = formattedPrice
                    };
                    return new InitiateRequest
                    {
                        sid = _serverSession.SessionId,
                        platform = _deviceInfo.ServerPlatformName,
                        product_id = productId,
                        product_sku = productSku,
                        purchase_type = purchaseType,
                        purchase_context = purchaseContext,
                        context = augmentedContext
                    };
                },
                new RequestExecutionParams(notifyConnectionIssue: false, notifySessionEnd: true),
                token
            );
        }
        
        /// <summary>
        /// transactionId may be null and is sent as-is. The store parameters are copied into the
        /// payload, so a null map throws when the request is built. Unlike initiate, this call
        /// takes no cancellation token.
        /// </summary>
        public Task<RedeemResponse> RedeemAsync(ulong? transactionId, IDictionary<string, string> storeSpecificParams)
        {
            return _conveyor.MakeRequestAsync<RedeemResponse>(
                RedeemRpc,
                () => new RedeemRequest
                {
                    sid = _serverSession.SessionId,
                    transaction_id = transactionId,
                    platform = _deviceInfo.ServerPlatformName,
                    payload = new Dictionary<string, string>(storeSpecificParams)
                },
                new RequestExecutionParams(notifyConnectionIssue: false, notifySessionEnd: true)
            );
        }
        
        /// <summary>
        /// Unlike initiate and redeem, this passes notifyConnectionIssue as true and leaves
        /// notifySessionEnd at the constructor's default.
        /// </summary>
        public Task SendEventAsync(ulong transactionId, string name, string description = null)
        {
            return _conveyor.MakeRequestSafeAsync<object>(
                EventRpc,
                () => new EventRequest
                {
                    sid = _serverSession.SessionId,
                    transaction_id = transactionId,
                    name = name,
                    description = description
                },
                new RequestExecutionParams(notifyConnectionIssue: true)
            );
        }
    }
}
