/*
 * Declares an asynchronous API with two requests, one keyed by an int road id and one by an int
 * cycle. Neither takes a cancellation token.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Api
{
    internal interface IStoryTrailApi
    {
        Task<StoryTrailChooseRoadResponseDto> ProcessChooseRoadResponseAsync(int roadId);
        
        Task<StoryTrailQuestResponseDto> ProcessGetQuestResponseAsync(int cycle);
    }
}
