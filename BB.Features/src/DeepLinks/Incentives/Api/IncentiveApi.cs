/*
 * Sends an incentive hash and request ids to the server over one RPC address and turns the reply
 * into an IncentiveModel. The request body is built by a factory passed to the conveyor, so the
 * session id is read when the conveyor builds the request rather than at construction. The reply
 * is handed to the injected converter, which supplies the features and per-incentive delivery
 * results.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.DeepLinks.Incentives.Api.Converters;
using BB.Features.DeepLinks.Incentives.Models;

namespace BB.Features.DeepLinks.Incentives.Api
{
    public class IncentiveApi : IIncentiveApi
    {
        /// <summary>
        /// Static, so every instance shares this one address and its communicator.
        /// </summary>
        private static readonly RpcAddress RequestIncentive = new RpcAddress(new ServerCommunicator(), "request/postIncentive");
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;
        private readonly IIncentiveConverter _incentiveConverter;

        public IncentiveApi(ServerSession serverSession, IRequestConveyor conveyor, IIncentiveConverter incentiveConverter)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
            _incentiveConverter = incentiveConverter;
        }
        
        public async Task<IncentiveModel> RequestIncentiveAsync(string requestIncentive, string[] requestIds)
        {
            // A null requestIds is sent as an empty array, so the request body never carries a
            // null list.
            IncentiveResponse res = await _conveyor.MakeRequestAsync<IncentiveResponse>(
                RequestIncentive, () => new PostIncentiveRequest
                {
                    sid = _serverSession.SessionId, 
                    gcVersion = "2",
                    incentive = requestIncentive,
                    requestIds = requestIds ?? new string[0]
                }, new RequestExecutionParams(false));
            
            // The converter alone decides how the raw response maps to features and delivery
            // results.
            return _incentiveConverter.Convert(res); 
        }
    }
}
