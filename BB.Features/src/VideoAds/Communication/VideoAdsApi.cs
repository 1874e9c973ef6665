/*
 * Sends two video ads calls to the server through the request conveyor: an instrumentation event
 * when an advert starts playing, and a notice that the adverts tutorial is complete, each tagged
 * with a placement. Both RPC addresses are built once per type. Each request body comes from a
 * factory handed to the conveyor and carries the session id.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.VideoAds.Communication.Dto;
using Core.Http;

namespace BB.Features.VideoAds.Communication
{
    internal class VideoAdsApi : IVideoAdsApi
    {
        /// <summary>
        /// Static, so every instance shares it; the address pairs a new server communicator with
        /// the RPC method name.
        /// </summary>
        private static readonly RpcAddress SendStartPlayingVideoAdsInstrumentationRpc =
            new RpcAddress(new Features.Communication.ServerCommunicator(), "recurrentGift/instrumentStartView",
                default(RequestPlacement));

        private static readonly RpcAddress CompleteAdvertTutorialRpc =
            new RpcAddress(new Features.Communication.ServerCommunicator(), "recurrentGift/completeAdvertsTutorial",
                default(RequestPlacement));

        private readonly Features.Communication.ServerSession _serverSession;

        private readonly IRequestConveyor _conveyor;

        public VideoAdsApi(Features.Communication.ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public Task SendStartPlayingVideoAdsInstrumentationAsync(string placement)
        {
            // The session id is read when this factory runs, not when the method is entered, so it
            // holds the session current at that moment.
            object RequestFactory() =>
                new StartPlayingVideoAdsInstrumentationRequest
                {
                    sid = _serverSession.SessionId,
                    placement = placement
                };
            return _conveyor.MakeRequestAsync<object>(SendStartPlayingVideoAdsInstrumentationRpc, RequestFactory,
                new RequestExecutionParams(false));
        }

        public Task SendTutorialImpressionAsync(string placementName)
        {
            // Uses the same pattern inline, copying the placement name into the request body.
            return _conveyor.MakeRequestAsync<object>(CompleteAdvertTutorialRpc, () => new TutorialImpressionRequestDto()
            {
                sid = _serverSession.SessionId,
                placement = placementName
            }, new RequestExecutionParams(false));
        }
    }
}
