/*
 * Sends a redeem request for a product through the request conveyor to the product/sale/iac
 * address and returns the typed ProductSaleResponse task.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication.Dtos;
using System.Threading.Tasks;
using BB.Features.Communication;
using System.Collections.Generic;
using System.Threading;
using BB.Utils;

namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Core.Communication
{
    internal class InGameCurrencyApi : IInGameCurrencyApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public InGameCurrencyApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<ProductSaleResponse> RedeemAsync(int productId, string purchaseContext, IReadOnlyDictionary<string, object> productContext)
        {
            // The parameters are built inside a callback, so the session id is read when the
            // callback runs rather than when RedeemAsync is called. default(CancellationToken)
            // means no caller token can cancel this request.
            return _conveyor.MakeRequestAsync<ProductSaleResponse>(ProductSaleIacRpc, () =>
            {
                var parameters = new Dictionary<string, object> {
                    ["product_id"] = productId,
                    ["sid"] = _serverSession.SessionId,
                    ["purchase_context"] = purchaseContext
                };
                // Entries from the product context are added to the three base parameters through
                // Merge.
                parameters.Merge(productContext);
                return parameters;
            }, new RequestExecutionParams(false), default(CancellationToken));
        }

        /// <summary>
        /// Shared by all instances and created once, when the class is first used.
        /// </summary>
        private static readonly RpcAddress ProductSaleIacRpc = new RpcAddress(new BB.Features.Communication.ServerCommunicator(), "product/sale/iac");
    }
}
