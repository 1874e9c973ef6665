/*
 * Sends the player's rank-list collapsed state to the server's "ranks/saveOptions" call through
 * the request conveyor. The request carries the current session id. The body is built in a lambda,
 * so the session id is read when the conveyor invokes it and not when this method is called.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Analytics.GameInstrumentation.Communication;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomBasis.Ranks.Common.Communication.Api
{
    internal class RanksApi : IRanksApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public RanksApi(
            ServerSession serverSession, 
            IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<SendCustomEventResponse> SendRankStateAsync(bool isRankListCollapsed)
        {
            return _conveyor
                .MakeRequestAsync<SendCustomEventResponse>(RanksStateRpc, () =>
                        new RankStateRequest
                        {
                            sid = _serverSession.SessionId, 
                            isRankListCollapsed = isRankListCollapsed
                        },
                    new RequestExecutionParams(false));
        }
        
        private static readonly RpcAddress RanksStateRpc = new RpcAddress(new ServerCommunicator(), "ranks/saveOptions", default(Core.Http.RequestPlacement));
    }

    /// <summary>
    /// Request body for the rank-state call: the collapsed flag, plus the session id set through
    /// the authenticated base.
    /// </summary>
    public class RankStateRequest : AuthenticatedRequestBase
    {
        public bool isRankListCollapsed;
    }
}
