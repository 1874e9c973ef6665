/*
 * Turns the mini-game calls into requests on the request conveyor. Each method pairs one of two
 * static RPC addresses with a factory that builds an authenticated request body from the server
 * session id and a city id. The conveyor returns a task of the typed response, so callers await
 * the deserialized DTO. The kick call takes its city from the bingo session, while the boost
 * widget call takes it from its caller.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api
{
    /// <summary>
    /// Raw RPC calls for the mini-game. The addresses are static and shared by every instance.
    /// </summary>
    internal class WomenSoccerApi : IWomenSoccerApi
    {
        /// <summary>
        /// Both addresses share the same path prefix. Each gets its own communicator instance,
        /// created once when the class is first used.
        /// </summary>
        private static readonly RpcAddress ProcessAnswerRpc = new RpcAddress(new ServerCommunicator(), "aim/play");
        private static readonly RpcAddress GetBoostWidgetFeatureRpc = new RpcAddress(new ServerCommunicator(), "aim/getBoostWidgetFeature");
        /// <summary>
        /// Supplies the sid field placed in both request bodies.
        /// </summary>
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;
        private readonly IBingoSession _bingoSession;

        public WomenSoccerApi(ServerSession serverSession, IRequestConveyor requestConveyor, IBingoSession bingoSession)
        {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
            _bingoSession = bingoSession;
        }

        /// <summary>
        /// aimProgress is sent unchanged as the aim field, with no range check in this method.
        /// </summary>
        public Task<WomenSoccerKickBallResponse> ProcessKickBallResponseAsync(int aimProgress)
        {
            // The request is built lazily, so the session id and city are read when it is sent.
            // The activity cannot be kept, because isActivityKeepable is false.
            return _requestConveyor.MakeRequestAsync<WomenSoccerKickBallResponse>(ProcessAnswerRpc, () =>
                                                                                      new WomenSoccerKickBallRequest
                                                                                      {
                                                                                          sid = _serverSession.SessionId,
                                                                                          cityId = _bingoSession.City.Id,
                                                                                          aim = aimProgress
                                                                                      }, new RequestExecutionParams(isActivityKeepable: false));
        }

        /// <summary>
        /// Unlike the kick call, the city id comes from the caller rather than the session. The
        /// request is still built lazily and marked not keepable.
        /// </summary>
        public Task<GetBoostWidgetFeatureResponseDto> GetBoostWidgetFeatureAsync(int cityId)
        {
            return _requestConveyor.MakeRequestAsync<GetBoostWidgetFeatureResponseDto>(GetBoostWidgetFeatureRpc, () =>
                                                                                           new GetBoostWidgetFeatureRequestDto
                                                                                           {
                                                                                               sid = _serverSession.SessionId,
                                                                                               cityId = cityId
                                                                                           }, new RequestExecutionParams(isActivityKeepable: false));
        }
    }
}
