/*
 * Declares a converter from DTOs to StoryTrail models. Three methods read the same StoryTrailDto
 * to produce the info, mini-game and progress models. Three others each convert one response or
 * summary DTO into its matching model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Dto;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal interface IStoryTrailDataConverter
    {
        StoryTrailInfoModel ToInfoModel(StoryTrailDto dto);
        
        StoryTrailMiniGameModel ToMiniGameModel(StoryTrailDto dto);
        
        StoryTrailProgressModel ToProgressModel(StoryTrailDto dto);
        
        StoryTrailChooseRoadResultModel ToChooseRoadResultModel(StoryTrailChooseRoadResponseDto response);
        
        StoryTrailGetQuestResultModel ToGetQuestResultModel(StoryTrailQuestResponseDto response);
        
        StoryTrailSummaryModel ToSummaryModel(StoryTrailSummaryDto summary);
    }
}
