/*
 * Sends the pick-crab open and close calls to the server through an injected request conveyor.
 * Both methods build the same PickCrabRequest from the current session id and the given
 * pickCrabId. They differ only in the RPC address and the expected response type.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.PickCrab.Lobby.Communication.Contract;
using Core.Http;

namespace BB.Features.PickCrab.Lobby.Communication
{
    
    internal class PickCrabLobbyApi : IPickCrabLobbyApi
    {
        /// <summary>
        /// The addresses are static, so every instance shares them, and each gets its own
        /// ServerCommunicator once, when the type is first set up.
        /// </summary>
        private static readonly RpcAddress OpenLobbyRpc = new RpcAddress(new ServerCommunicator(), "pickCrab/open");
        private static readonly RpcAddress CloseGameRpc = new RpcAddress(new ServerCommunicator(), "pickCrab/close");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public PickCrabLobbyApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = conveyor;
        }

        public Task<PickCrabOpenLobbyResponse> OpenAsync(int pickCrabId)
        {
            // The request is built inside a lambda, so SessionId is read each time the conveyor
            // invokes it, not when OpenAsync is called.
            return _requestConveyor.MakeRequestAsync<PickCrabOpenLobbyResponse>(OpenLobbyRpc,
                () => new PickCrabRequest {sid = _serverSession.SessionId, pickCrabId = pickCrabId});
        }

        public Task<PickCrabCloseGameResponse> CloseAsync(int pickCrabId)
        {
            return _requestConveyor.MakeRequestAsync<PickCrabCloseGameResponse>(CloseGameRpc,
                () => new PickCrabRequest {sid = _serverSession.SessionId, pickCrabId = pickCrabId});
        }
    }
}
