/*
 * Sends a player's instant-reward server context to the server's "instantReward/handle" RPC and
 * returns the typed response. The call goes through the injected request conveyor. The conveyor
 * receives the RPC address, a request factory and execution parameters, and the session object
 * supplies the session id for each request.
 */
namespace BB.Features.FeaturedSystem.Actions.Communication
{
    using global::ApiCommunication.API.Infra.Conveyor;
    using global::ApiCommunication.Network;
    using BB.Features.Communication;
    using BB.Features.FeaturedSystem.Actions.Model;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class ProcessInstantRewardApi : IProcessInstantRewardApi
    {
        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        private readonly RpcAddress _processInstantRewardRpc =
            new RpcAddress(new ServerCommunicator(), "instantReward/handle");

        public ProcessInstantRewardApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<HandleInstantRewardResponse>
            ProcessAsync(IReadOnlyDictionary<string, object> instantRewardServerContext)
        {
            // The request is built inside a lambda, so the session id is read whenever the
            // conveyor invokes it, not when ProcessAsync is entered.
            return _requestConveyor.MakeRequestAsync<HandleInstantRewardResponse>(_processInstantRewardRpc,
                () => new HandleInstantRewardRequest
                    {sid = _serverSession.SessionId, serverContext = instantRewardServerContext},
                new RequestExecutionParams(false));
        }
    }
}
