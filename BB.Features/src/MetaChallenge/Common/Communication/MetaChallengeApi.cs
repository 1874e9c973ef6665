/*
 * Wraps three meta challenge server calls, get data, spend points and close, each sent through the
 * request conveyor to a fixed RPC path. Each request body carries the current session id and the
 * challenge id. Each body is built by a local factory function handed to the conveyor. The session
 * id is therefore read when the conveyor invokes that factory, not when the method is entered.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.MetaChallenge.Common.Communication.Model;
using Core.Http;

namespace BB.Features.MetaChallenge.Common.Communication
{
    public class MetaChallengeApi : IMetaChallengeApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public MetaChallengeApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = conveyor;
        }

        /// <summary>
        /// Static, so all instances share these addresses; each one is built with its own
        /// ServerCommunicator and the default request placement.
        /// </summary>
        private static readonly RpcAddress GetDataRpc = new RpcAddress(new ServerCommunicator(), "metaChallenge/getData", default(RequestPlacement));
        private static readonly RpcAddress SpendRpc = new RpcAddress(new ServerCommunicator(), "metaChallenge/spendPoints", default(RequestPlacement));
        private static readonly RpcAddress CloseRpc = new RpcAddress(new ServerCommunicator(), "metaChallenge/close", default(RequestPlacement));

        public Task<GetMetaChallengeResponse> GetDataAsync(int id)
        {
            object RequestBodyFactory() => new GetMetaChallengeRequest
            {
                sid = _serverSession.SessionId,
                metaChallengeId = id,
            };
            
            return _requestConveyor.MakeRequestAsync<GetMetaChallengeResponse>(GetDataRpc, RequestBodyFactory, new RequestExecutionParams(false));
        }
        
        public Task<SpendResponse> SpendAsync(int id)
        {
            // Spend sends the same body type as get data: session id plus challenge id.
            object RequestBodyFactory() => new GetMetaChallengeRequest
            {
                sid = _serverSession.SessionId,
                metaChallengeId = id,
            };
            
            return _requestConveyor.MakeRequestAsync<SpendResponse>(SpendRpc, RequestBodyFactory, new RequestExecutionParams(false));
        }
        
        public Task<CloseMetaChallengeResponse> CloseAsync(int id)
        {
            // Close has its own request type, though its fields are the same session id and
            // challenge id.
            object RequestBodyFactory() => new CloseMetaChallengeRequest
            {
                sid = _serverSession.SessionId,
                metaChallengeId = id,
            };
            
            return _requestConveyor.MakeRequestAsync<CloseMetaChallengeResponse>(CloseRpc, RequestBodyFactory, new RequestExecutionParams(false));
        }

    }
}
