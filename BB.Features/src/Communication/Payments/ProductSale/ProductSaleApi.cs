/*
 * Sends product-sale and purchase-reporting RPCs through the shared request conveyor. Each call
 * passes a factory that builds the body when invoked, and the session id is read at that moment.
 * Store purchase verification picks one of four store addresses from the purchase type and sends a
 * dictionary built from the payment extra's context plus a timestamp, the session id and the store
 * parameters. Subscription checks send the same dictionary without store parameters.
 * In-app-currency sales return a UniformResponse, and the instrumentation call reports a
 * purchase's status and scene.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Payments.ProductSale.Model;
using BB.Features.Payments.Cash;
using Core.Http;
using InAppPurchases;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Communication.Payments.ProductSale
{
    public class ProductSaleApi : IProductSaleApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        private static readonly RpcAddress ProductSaleGooglePlayRpc = new RpcAddress(
            new ServerCommunicator(),
            "product/sale/googlePlay");
       
        private static readonly RpcAddress ProductSaleAmazonRpc = new RpcAddress(
            new ServerCommunicator(), 
            "product/sale/amazon");

        private static readonly RpcAddress ProductSaleAppleRpc = new RpcAddress(
            new ServerCommunicator(), 
            "product/sale/apple");

        private static readonly RpcAddress ProductSaleMicrosoftStoreRpc = new RpcAddress(
            new ServerCommunicator(), 
            "product/sale/microsoftStore");

        /// <summary>
        /// This is the only address here that lists an allowed error code.
        /// </summary>
        private static readonly RpcAddress ProductSaleInAppCurrencyRpc = new RpcAddress(
            new ServerCommunicator(),
            "product/sale/iac")
        {
            AllowedErrorCodes = new long[] {777L}
        };

        private static readonly RpcAddress CheckSubscriptionExistRpc = new RpcAddress(
            new ServerCommunicator(), 
            "bingoSubscriptions/checkSubscription");

        private static readonly RpcAddress InstrumentTransactionStateRpc = new RpcAddress(
            new ServerCommunicator(), 
            "purchase/instrumentTransactionState");


        public ProductSaleApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }


        /// <summary>
        /// All identifiers are read from extra when the factory runs, so extra must already hold
        /// them when the conveyor invokes it.
        /// </summary>
        public Task<InstrumentTransactionResponse> InstrumentTransactionStateAsync(PaymentExtra extra, string status, string scene)
        {
            Func<object> requestFactory = () => new InstrumentTransactionRequest
            {
                product_id = extra.ProductId,
                ref_id = extra.RefId,
                sku = extra.ProductSku,
                purchase_guid = extra.PurchaseGuid,
                status = status,
                scene = scene,
                sid = _serverSession.SessionId
            };
            return _conveyor.MakeRequestAsync<InstrumentTransactionResponse>(
                InstrumentTransactionStateRpc,
                requestFactory,
                new RequestExecutionParams(false));
        }

        /// <summary>
        /// Uses the conveyor's safe entry point, so the result is wrapped in a UniformResponse
        /// rather than being the bare ProductSaleResponse.
        /// </summary>
        public Task<UniformResponse<ProductSaleResponse>> SaleInAppCurrencyAsync(int productId,
            ulong componentId)
        {
            Func<object> requestFactory = () =>
                new IacProductSaleRequest
                {
                    product_id = productId,
                    feature_component_id = componentId,
                    sid = _serverSession.SessionId
                };
            return _conveyor.MakeRequestSafeAsync<ProductSaleResponse>(
                ProductSaleInAppCurrencyRpc,
                requestFactory,
                new RequestExecutionParams(false));
        }

        public Task<ProductSaleResponse> VerifyPurchaseAsync(PurchaseType purchaseType, PaymentExtra extra,
            IDictionary<string, string> storeSpecificParams)
        {
            // Each run of the factory builds a fresh body with a new timestamp.
            Func<object> requestFactory = () =>
            {
                var timestamp = Time.UnixTimestamp;
                // The collection initializer adds "ts" and "sid" with Add, so a context that
                // already holds either key throws ArgumentException when the factory runs.
                var request = new Dictionary<string, object>(extra.GetContext())
                {
                    {"ts", timestamp},
                    {"sid", _serverSession.SessionId}
                };

                // Store parameters are written with the indexer, so they overwrite any key already
                // present, including "ts" and "sid". For example, a context {product_id} plus
                // store params {receipt, ts} ends with the store's ts value.
                foreach (var kvp in storeSpecificParams)
                {
                    request[kvp.Key] = kvp.Value;
                }

                return request;
            };

            // The address is chosen before any request is made. Because the method is not async,
            // an unsupported purchase type throws NotSupportedException directly to the caller
            // instead of returning a faulted task.
            RpcAddress rpcAddress;
            switch (purchaseType)
            {
               case PurchaseType.GooglePlayValidation:
                   rpcAddress = ProductSaleGooglePlayRpc;
                   break;
               case PurchaseType.AppleValidation:
                   rpcAddress = ProductSaleAppleRpc;
                   break;
               case PurchaseType.AmazonValidation:
                   rpcAddress = ProductSaleAmazonRpc;
                   break;
               // M3TopUpProductValidation is sent to the Microsoft Store sale address.
               case PurchaseType.M3TopUpProductValidation:
                   rpcAddress = ProductSaleMicrosoftStoreRpc;
                   break;
               default:
                   throw new NotSupportedException($"PurchaseType {purchaseType} is not supported");
            }

            return _conveyor.MakeRequestAsync<ProductSaleResponse>(
                rpcAddress,
                requestFactory,
                new RequestExecutionParams(false));
        }

        /// <summary>
        /// Builds the same context, timestamp and session id dictionary as verification, without
        /// store parameters, and sends it to the subscription check address; the same duplicate-key
        /// rule applies.
        /// </summary>
        public Task<ProductSaleResponse> CheckSubscriptionAsync(PaymentExtra extra)
        {
            Func<object> requestFactory = () =>
            {
                var timestamp = Time.UnixTimestamp;
                var request = new Dictionary<string, object>(extra.GetContext())
                {
                    {"ts", timestamp},
                    {"sid", _serverSession.SessionId}
                };

                return request;
            };

            return _conveyor.MakeRequestAsync<ProductSaleResponse>(CheckSubscriptionExistRpc, requestFactory, new RequestExecutionParams(false));
        }
    }
}
