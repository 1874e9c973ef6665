/*
 * Sends the two end-round RPCs, endround/disconnect and endround/processRound, through the
 * injected IRequestConveyor. Each request body comes from a factory lambda that reads
 * ServerSession.SessionId whenever the conveyor invokes it, not when the method is called. Both
 * RPC addresses are static and shared by every instance, and both list 500 in AllowedErrorCodes.
 * Each call passes RequestExecutionParams(false) and no cancellation token, and returns the
 * conveyor's UniformResponse unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.EndRound.Model;
using Core.Http;

namespace BB.Features.Communication.EndRound
{
    internal class EndRoundApi : IEndRoundApi
    {
        private static readonly RpcAddress DisconnectRpc = new RpcAddress(new ServerCommunicator(), "endround/disconnect")
        {
            AllowedErrorCodes = new long[] { 500 }
        };

        private static readonly RpcAddress ProcessRoundRpc = new RpcAddress(new ServerCommunicator(), "endround/processRound")
        {
            AllowedErrorCodes = new long[] { 500 }
        };

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public EndRoundApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        /// <summary>
        /// The four identifiers are copied into a DisconnectRequest together with the session id.
        /// </summary>
        public async Task<UniformResponse<DisconnectResponse>> DisconnectAsync(int cityId, int sfsId, string gameId, string roundPurchaseId)
        {
            UniformResponse<DisconnectResponse> response = await _conveyor.MakeRequestSafeAsync<DisconnectResponse>(DisconnectRpc, () => new DisconnectRequest
            {
                city_id = cityId,
                sfs_id = sfsId,
                game_id = gameId,
                round_purchase_id = roundPurchaseId,
                sid = _serverSession.SessionId
            }, new RequestExecutionParams(false), default(CancellationToken));
            return response;
        }

        /// <summary>
        /// disconnectionFlow is forwarded as disconnection_flow alongside the round id and session
        /// id.
        /// </summary>
        public async Task<UniformResponse<ProcessRoundResponse>> ProcessRoundAsync(string roundId, bool disconnectionFlow)
        {
            UniformResponse<ProcessRoundResponse> response = await _conveyor.MakeRequestSafeAsync<ProcessRoundResponse>(ProcessRoundRpc,
                () => new ProcessRoundRequest
                {
                    round_id = roundId,
                    disconnection_flow = disconnectionFlow,
                    sid = _serverSession.SessionId
                }, new RequestExecutionParams(false), default(CancellationToken));
            return response;
        }
    }
}
