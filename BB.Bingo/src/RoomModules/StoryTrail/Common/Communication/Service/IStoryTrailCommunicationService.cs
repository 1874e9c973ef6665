/*
 * Declares a communication service with three asynchronous requests, each wrapped in an
 * OperationResult and cancellable by token. The road and quest requests return StoryTrail model
 * types. The city update returns the shared CheckUpdateCityResponse instead.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Features.Communication.City.Model;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Service
{
    internal interface IStoryTrailCommunicationService
    {
        Task<OperationResult<StoryTrailChooseRoadResultModel>> RequestChooseRoadAsync(int roadId,
                                                                                      CancellationToken token);
        
        Task<OperationResult<CheckUpdateCityResponse>> RequestCityUpdateAsync(CancellationToken token);

        Task<OperationResult<StoryTrailGetQuestResultModel>> RequestGetQuestAsync(int cycle,
                                                                                  CancellationToken token);
    }
}
