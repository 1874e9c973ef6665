/*
 * Sends the refund-cards request for a city and inventory round through the shared request
 * conveyor and returns its typed response. The request body is built inside a delegate, so the
 * session id is read when the conveyor invokes it, not when ProcessAsync is called.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Communication;
using Core.Http;
using ApiCommunication.Network;

namespace BB.Features.Refund.Communication
{
    public class ProcessRefundsApi : IProcessRefundsApi
    {
        public ProcessRefundsApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<ProcessRefundsResponse> ProcessAsync(int cityId, int inventoryRoundId)
        {
            Func<object> request = () => new ProcessRefundsRequest
            {
                sid = _serverSession.SessionId,
                ns = 1,
                city_id = cityId,
                inventory_round_id = inventoryRoundId
            };
            
            // Passing CancellationToken.None means callers cannot cancel this request through this
            // method.
            return _requestConveyor.MakeRequestAsync<ProcessRefundsResponse>(
                ProcessRefundsRpc, request, new RequestExecutionParams(false), CancellationToken.None);
        }

        /// <summary>
        /// One static address shared by every instance, bound to the purchase/refundCards RPC.
        /// </summary>
        private static readonly RpcAddress ProcessRefundsRpc = new RpcAddress(new ServerCommunicator(), "purchase/refundCards");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;
    }
}
