/*
 * Sends two backend-for-frontend calls through the request conveyor: finishing the tutorial for a
 * city and recording an impression of the new mode. Each request carries the current session id.
 * The session id is read inside the request factory, so it reflects the session when the conveyor
 * invokes the factory rather than when the method was called.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Bff.Model;

namespace BB.Features.Communication.Bff
{
    internal class BffApi : IBffApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;

        private static readonly RpcAddress FinishTutorialRpc = new RpcAddress
            (new ServerCommunicator(), "bff/finishTutorial");

        private static readonly RpcAddress ImpressionNewModeRpc = new RpcAddress
            (new ServerCommunicator(), "bff/impressionNewMode");


        public BffApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public async Task<FinishTutorialResponse> FinishTutorialAsync(int cityId)
        {
            // cityId is captured by the lambda. Each factory call creates a new request object.
            return await _conveyor.MakeRequestAsync<FinishTutorialResponse>(
                FinishTutorialRpc,
                () => new FinishTutorialRequest {cityId = cityId, sid = _serverSession.SessionId});
        }
        
          /// <summary>
          /// Sends only the session id, and the response type has no fields.
          /// </summary>
          public async Task<ImpressionNewModeResponse> ImpressionNewModeAsync()
        {
            return await _conveyor.MakeRequestAsync<ImpressionNewModeResponse>(
                ImpressionNewModeRpc,
                () => new ImpressionNewModeRequest { sid = _serverSession.SessionId});
        }
    }
}
