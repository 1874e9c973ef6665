/*
 * Transport layer for the two pick-game calls. Each method builds its request body lazily and
 * hands it, with a fixed RPC address, to the request conveyor, which returns the typed response
 * task. The session id comes from the shared server session, not from callers.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.PickCrab.Game.Communication.Contract;
using Core.Http;

namespace BB.Features.PickCrab.Game.Communication
{
    internal class PickCrabGameApi : IPickCrabGameApi
    {
        /// <summary>
        /// The addresses are static, so every instance shares them and the server communicator each
        /// one holds.
        /// </summary>
        private static readonly RpcAddress StartGameRpc =
            new RpcAddress(new ServerCommunicator(), "pickCrab/startPickGame", RequestPlacement.Base);

        private static readonly RpcAddress PickRpc =
            new RpcAddress(new ServerCommunicator(), "pickCrab/pick", RequestPlacement.Base);

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public PickCrabGameApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = conveyor;
        }

        public Task<PickCrabStartGameResponse> StartGameAsync(int pickCrabId, int castleNumber) => _requestConveyor
            .MakeRequestAsync<PickCrabStartGameResponse>(
                StartGameRpc, () => new PickCrabStartGameRequest {
                    sid = _serverSession.SessionId,
                    pickCrabId = pickCrabId,
                    castleNumber = castleNumber,
                },
                new RequestExecutionParams(false)
            );

        public Task<PickCrabPickResultResponse> PickCrabAsync(int pickCrabId, int crabNumber) => _requestConveyor
            .MakeRequestAsync<PickCrabPickResultResponse>(
                PickRpc, () => new PickCrabResultRequest {
                    sid = _serverSession.SessionId,
                    pickCrabId = pickCrabId,
                    crabNumber = crabNumber,
                },
                new RequestExecutionParams(false)
            );
    }
}
