/*
 * Sends the active special events request to the "specialEvent/active" RPC address through the
 * request conveyor. Each request is stamped with the server session id.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;

namespace BB.Features.SpecialEvents.Communication
{
    internal class SpecialEventsApi : ISpecialEventsApi
    {
        /// <summary>
        /// A static address, so every instance shares one communicator for this route.
        /// </summary>
        private static readonly RpcAddress GetActiveSpecialEventsRpcAddress =
            new RpcAddress(new ServerCommunicator(), "specialEvent/active");
        
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        public SpecialEventsApi(
            ServerSession serverSession,
            IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = conveyor;
        }

        public Task<GetActiveSpecialEventsResponse> GetActiveSpecialEventsAsync()
        {
            // The request is built inside a factory lambda. sid is therefore read from the session
            // whenever the conveyor invokes it, not when this method is called.
            return _requestConveyor.MakeRequestAsync<GetActiveSpecialEventsResponse>(
                GetActiveSpecialEventsRpcAddress,
                () => new GetActiveSpecialEventsRequest()
                {
                    sid = _serverSession.SessionId
                });
        }
    }
}
