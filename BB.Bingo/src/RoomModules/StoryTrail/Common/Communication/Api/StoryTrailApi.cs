/*
 * Client for the story trail server calls: choosing a road and fetching the next quest, each sent
 * through the request conveyor to a fixed RPC address. Both requests carry the session's current
 * city id and server session id alongside their own argument, and use default execution
 * parameters.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto;
using BB.Features.Communication;
using Core.Http;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Api
{
    internal class StoryTrailApi : IStoryTrailApi
    {
        /// <summary>
        /// The addresses are static, so all instances share them and the communicators they hold.
        /// </summary>
        private static readonly RpcAddress ProcessAnswerRpc =
            new RpcAddress(new ServerCommunicator(), "storyTrail/selectRoad");
        private static readonly RpcAddress ProcessGetQuestRpc =
            new RpcAddress(new ServerCommunicator(), "storyTrail/getNextQuest");

        private readonly IBingoSession _bingoSession;
        private readonly IRequestConveyor _requestConveyor;
        private readonly ServerSession _serverSession;

        public StoryTrailApi(IBingoSession bingoSession, IRequestConveyor requestConveyor,
                             ServerSession serverSession)
        {
            _bingoSession = bingoSession;
            _requestConveyor = requestConveyor;
            _serverSession = serverSession;
        }

        public Task<StoryTrailChooseRoadResponseDto> ProcessChooseRoadResponseAsync(int roadId)
        {
            // The request DTO is built in a factory lambda, so the city and session ids are read
            // when the conveyor invokes it rather than when this method is called. The roadId is
            // sent as roadNumber.
            return _requestConveyor.MakeRequestAsync<StoryTrailChooseRoadResponseDto>(ProcessAnswerRpc, () =>
                new StoryTrailChooseRoadRequestDto
                {
                    cityId = _bingoSession.City.Id,
                    roadNumber = roadId,
                    sid = _serverSession.SessionId
                }, new RequestExecutionParams());
        }

        public Task<StoryTrailQuestResponseDto> ProcessGetQuestResponseAsync(int cycle)
        {
            // The cycle argument is passed through unchanged; the response type is the quest DTO.
            return _requestConveyor.MakeRequestAsync<StoryTrailQuestResponseDto>(ProcessGetQuestRpc, () =>
                new StoryTrailQuestRequestDto
                {
                    cityId = _bingoSession.City.Id,
                    cycle = cycle,
                    sid = _serverSession.SessionId
                }, new RequestExecutionParams());
        }
    }
}
