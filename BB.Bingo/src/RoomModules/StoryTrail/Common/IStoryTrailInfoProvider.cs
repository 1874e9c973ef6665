/*
 * Declares a module and skin info provider that exposes four read-only StoryTrail models, a
 * settable config and a flag for whether the mini-game is active. Through this interface the
 * models change only via the three Update methods, because their properties have no setters.
 * InfoModel and ProgressModel have no update method here.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    internal interface IStoryTrailInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        StoryTrailInfoModel InfoModel { get; }
        
        StoryTrailMiniGameModel MiniGameModel { get; }
        
        StoryTrailProgressModel ProgressModel { get; }
        
        StoryTrailSummaryModel SummaryModel { get; }
        
        StoryTrailConfig Config { get; set; }
        
        bool IsMiniGameActive { get; }
        
        void UpdateMiniGameData(StoryTrailMiniGameModel newMiniGameModel);
        
        void UpdateQuestModel(Communication.Processor.Result.StoryTrailGetQuestMessageResult result);
        
        void UpdateSummaryModel(StoryTrailSummaryModel summaryModel);
    }
}
