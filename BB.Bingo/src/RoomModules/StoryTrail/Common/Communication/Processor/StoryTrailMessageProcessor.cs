/*
 * Turns raw story-trail service responses into typed message results. Each method awaits one call
 * on the communication service and passes the cancellation token through. A cancelled operation
 * becomes a result with an error message, and checks run before any data is passed on. Callers
 * read IsSuccess or ErrorMessage instead of catching exceptions, because no method here throws on
 * a bad response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor.Result;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Service;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor
{
    internal class StoryTrailMessageProcessor : IStoryTrailMessageProcessor
    {
        /// <summary>
        /// Single dependency, supplied through the constructor and shared by all three methods.
        /// </summary>
        private readonly IStoryTrailCommunicationService _storyTrailCommunicationService;
        public StoryTrailMessageProcessor(IStoryTrailCommunicationService storyTrailCommunicationService)
        {
            _storyTrailCommunicationService = storyTrailCommunicationService;
        }
        
        /// <summary>
        /// expectedLeftProgress is the remaining progress the caller computed on its side; the
        /// server's value must match it exactly.
        /// </summary>
        public async Task<StoryTrailChooseRoadMessageResult> ProcessChooseRoadMessageAsync(
            int roadId, int expectedLeftProgress, CancellationToken token)
        {
            var operationResult = await _storyTrailCommunicationService.RequestChooseRoadAsync(roadId, token);

            // IsCancelled is the only status checked before Result is read; the error text records
            // the road id for diagnosis.
            if (operationResult.IsCancelled)
            {
                var errorMessage = $"SelectRoad request operation failed. RoadId: {roadId}.";
                return new StoryTrailChooseRoadMessageResult(errorMessage: errorMessage);
            }
            
            var result = operationResult.Result;

            // A mismatch between the server's and the caller's remaining progress rejects the
            // whole response. The mini-game and summary are dropped, and both values go into the
            // message. For example, server 30 against client 25 fails.
            if (result.LeftProgress != expectedLeftProgress)
            {
                var errorMessage = "LeftProgress inconsistency. " +
                                          $"RoadId: {roadId}, server leftProgress: {result.LeftProgress}, " +
                                          $"client leftProgress: {expectedLeftProgress}";
                return new StoryTrailChooseRoadMessageResult(errorMessage: errorMessage);
            }

            // Over-complete without a new mini-game model is treated as an error, so a success
            // result that is over-complete always carries a mini-game.
            if (result.IsOverComplete && result.MiniGameModel == null)
            {
                var errorMessage = $"MiniGame model not received for completed world. RoadId: {roadId}.";
                return new StoryTrailChooseRoadMessageResult(errorMessage: errorMessage);
            }
            
            // RoadProgress and LeftProgress are not passed on; only the flag and the two models
            // reach the caller.
            return new StoryTrailChooseRoadMessageResult(
                result.IsOverComplete,
                result.MiniGameModel,
                result.SummaryModel);
        }

        public async Task<StoryTrailCheckUpdateMessageResult> ProcessCityUpdateMessageAsync(CancellationToken token)
        {
            var operationResult = await _storyTrailCommunicationService.RequestCityUpdateAsync(token);

            // Cancellation maps to an error result with a null payload.
            if (operationResult.IsCancelled)
            {
                return new StoryTrailCheckUpdateMessageResult(
                    cityModulesDto: null,
                    errorMessage: "City check update response was not succeeded.");
            }

            var result = operationResult.Result;
            
            // city_modules is passed on as it is. No error message is given, so the result counts
            // as a success even if the payload is null.
            return new StoryTrailCheckUpdateMessageResult(cityModulesDto: result.city_modules);
        }

        public async Task<StoryTrailGetQuestMessageResult> ProcessGetQuestMessageAsync(int cycle, CancellationToken token)
        {
            var operationResult = await _storyTrailCommunicationService.RequestGetQuestAsync(cycle, token);

            // Cancellation maps to an error result whose message includes the requested cycle.
            if (operationResult.IsCancelled)
            {
                var errorMessage = $"GetQuest request operation failed. Cycle: {cycle}.";
                return new StoryTrailGetQuestMessageResult(errorMessage: errorMessage);
            }
            
            var result = operationResult.Result;
            
            // Cycle, count and rewards are copied from the service result unchecked, so the
            // returned cycle may differ from the one requested.
            return new StoryTrailGetQuestMessageResult(
                result.Cycle,
                result.RequiredItemsCount,
                result.Rewards);
        }
    }
}
