/*
 * Sends an out-of-credits report to the server endpoint "user/outOfCredits" and returns its typed
 * response. Each call gives the request conveyor a factory instead of a built request. The request
 * body, including the current session id, is therefore built only when the conveyor calls the
 * factory.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;

namespace BB.Features.Credits.OutOfCredits.Communication
{
    internal class OutOfCreditsApi : IOutOfCreditsApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        private static readonly RpcAddress RequestRpc =
            new RpcAddress(new ServerCommunicator(), "user/outOfCredits");

        public OutOfCreditsApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<OutOfCreditsResponseDto> SendOutOfCreditsAsync(OutOfCreditsParams parameters)
        {
            // Source goes out as its enum's integer value. ModeIndex is sent as tier_id and
            // BundleIndex as bundle_id.
            object Factory() =>
                new OutOfCreditsRequest
                {
                    sid = _serverSession.SessionId,
                    city_id = parameters.CityId,
                    bundle_id = parameters.BundleIndex,
                    tier_id = parameters.ModeIndex,
                    source = (int) parameters.Source
                };

            return _requestConveyor.MakeRequestAsync<OutOfCreditsResponseDto>(RequestRpc, Factory, new RequestExecutionParams(false));
        }
    }
}
