/*
 * Wraps one server RPC, "thanksgiving/getBoostWidgetFeature". It sends the current session id and
 * a city id through the request conveyor and returns the typed response task.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Common;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Api
{
    internal class ThanksgivingApi : IThanksgivingApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;

        /// <summary>
        /// A static address, built once and shared by every instance of this API.
        /// </summary>
        private static readonly RpcAddress GetBoostWidgetFeatureRpc = new RpcAddress(
            serverCommunicator: new ServerCommunicator(),
            method: "thanksgiving/getBoostWidgetFeature");

        public ThanksgivingApi(ServerSession serverSession, IRequestConveyor requestConveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
        }

        public Task<GetBoostWidgetFeatureResponseDto> GetBoostWidgetFeatureAsync(int cityId)
        {
            // The request body comes from a lambda, so the session id is read whenever the
            // conveyor invokes it rather than fixed when this method is called.
            return _requestConveyor.MakeRequestAsync<GetBoostWidgetFeatureResponseDto>(GetBoostWidgetFeatureRpc,
                () => new GetBoostWidgetFeatureRequestDto
                {
                    sid = _serverSession.SessionId,
                    cityId = cityId,
                },
                new RequestExecutionParams(false));
        }
    }
}
