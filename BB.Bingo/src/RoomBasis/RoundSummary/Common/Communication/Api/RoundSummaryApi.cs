/*
 * Sends the fast-forward on/off state for a city to the server. The call goes through the request
 * conveyor to a fixed RPC address. The request body is built from the current session id, the city
 * id and the flag, and the server's reply is returned as a SendCustomEventResponse.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Models;
using BB.Features.Analytics.GameInstrumentation.Communication;
using BB.Features.Communication;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Api
{
    internal class RoundSummaryApi : IRoundSummaryApi
    {
        /// <summary>
        /// Static, so one address and its own ServerCommunicator are created once and shared by
        /// every instance.
        /// </summary>
        private static readonly RpcAddress FastForwardSwitchRpc =
            new RpcAddress(new ServerCommunicator(), "fastForward/switch");

        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        public RoundSummaryApi(
            ServerSession serverSession,
            IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task<SendCustomEventResponse> SendFastForwardSwitchedStateAsync(int cityId, bool isTurnedOn)
        {
            // The body is passed as a delegate, so the session id is read whenever the conveyor
            // invokes it, not when this method is called.
            Func<object> request = () => new FastForwardSwitchRequest
            {
                sid = _serverSession.SessionId,
                cityId = cityId,
                isTurnedOn = isTurnedOn
            };

            // Caching is turned off, so every switch is sent to the server instead of being
            // answered from a cached response.
            return _conveyor.MakeRequestAsync<SendCustomEventResponse>(
                FastForwardSwitchRpc,
                request,
                new RequestExecutionParams(useCache: false));
        }
    }
}
