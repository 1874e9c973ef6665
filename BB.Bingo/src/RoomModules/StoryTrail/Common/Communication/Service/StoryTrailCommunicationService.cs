/*
 * Issues three story-trail requests (choosing a road, fetching a quest for a cycle, and checking
 * the city for updates), each as a silent request run through an execution strategy built for that
 * call. Every method names its request, builds a strategy typed to the expected response, and
 * hands it a lambda that calls the API, together with the cancellation token. The data converter
 * turns story-trail responses into models, while the city response is unwrapped to its Data. Each
 * method returns an empty OperationResult when the strategy reports cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Api;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Features.Communication.City;
using BB.Features.Communication.City.Model;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Service
{
    /// <summary>
    /// Sends story-trail requests through a fresh execution strategy per call and converts the
    /// responses to models.
    /// </summary>
    internal class StoryTrailCommunicationService : IStoryTrailCommunicationService
    {
        /// <summary>
        /// Invoked at the start of each request method to get the builder for that single call.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly IStoryTrailApi _storyTrailApi;
        private readonly IStoryTrailDataConverter _storyTrailDataConverter;
        private readonly ICityApi _cityApi;
        /// <summary>
        /// Used only to read the city id for the city update request.
        /// </summary>
        private readonly IBingoSession _bingoSession;

        public StoryTrailCommunicationService(
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory,
            IStoryTrailApi storyTrailApi,
            IStoryTrailDataConverter storyTrailDataConverter,
            ICityApi cityApi,
            IBingoSession bingoSession)
        {
            _executionStrategyFactory = executionStrategyFactory;
            _storyTrailApi = storyTrailApi;
            _storyTrailDataConverter = storyTrailDataConverter;
            _cityApi = cityApi;
            _bingoSession = bingoSession;
        }
        
        public async Task<OperationResult<StoryTrailChooseRoadResultModel>> RequestChooseRoadAsync(int roadId, CancellationToken token)
        {
            // A new builder is taken from the factory on every call, so strategies are not shared
            // between requests.
            var response = await _executionStrategyFactory()
                .ForSilentRequest(StoryTrailEventNames.StoryTrailSelectRoadRequestName)
                .Build<Communication.Dto.StoryTrailChooseRoadResponseDto>()
                .ExecuteAsync(() => _storyTrailApi.ProcessChooseRoadResponseAsync(roadId), token);

            // A cancelled response yields an empty result; Result is converted only when not
            // cancelled.
            return response.IsCancelled
                ? new OperationResult<StoryTrailChooseRoadResultModel>()
                : new OperationResult<StoryTrailChooseRoadResultModel>(_storyTrailDataConverter.ToChooseRoadResultModel(response.Result));
        }

        public async Task<OperationResult<CheckUpdateCityResponse>> RequestCityUpdateAsync(CancellationToken token)
        {
            // The city id is read inside the lambda, so it is taken when the strategy runs the
            // call rather than when this method starts.
            var apiResult = await _executionStrategyFactory()
                .ForSilentRequest(StoryTrailEventNames.StoryTrailCityUpdateRequestName)
                .Build<global::ApiCommunication.Network.UniformResponse<CheckUpdateCityResponse>>()
                .ExecuteAsync(() => _cityApi.CheckUpdateAsync(_bingoSession.City.Id), token);

            // Unlike the story-trail calls, this result skips the converter and passes on the Data
            // field of the uniform response as it is.
            return apiResult.IsCancelled
                ? new OperationResult<CheckUpdateCityResponse>()
                : new OperationResult<CheckUpdateCityResponse>(apiResult.Result.Data);
        }
        
        public async Task<OperationResult<StoryTrailGetQuestResultModel>> RequestGetQuestAsync(int cycle, CancellationToken token)
        {
            // The cycle is passed unchanged to the quest API, and the converter builds the quest
            // model from the raw response DTO.
            var response = await _executionStrategyFactory()
                .ForSilentRequest(StoryTrailEventNames.StoryTrailSelectRoadRequestName)
                .Build<Communication.Dto.StoryTrailQuestResponseDto>()
                .ExecuteAsync(() => _storyTrailApi.ProcessGetQuestResponseAsync(cycle), token);

            return response.IsCancelled
                ? new OperationResult<StoryTrailGetQuestResultModel>()
                : new OperationResult<StoryTrailGetQuestResultModel>(_storyTrailDataConverter.ToGetQuestResultModel(response.Result));
        }
    }
}
