/*
 * Gacha module data: info, minigame and progress bar models and availability flags for the
 * minigame and the progress bar. MinigameHasRewardsOnProgressBar is the only settable member.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Gacha.Common.Models;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    public interface IGachaInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        GachaInfoModel InfoModel { get; }
        GachaMinigameModel MinigameModel { get; }
        GachaProgressBarModel ProgressBarModel { get; }
        bool MinigameHasRewardsOnProgressBar { get; set; }
        
        bool IsMinigameAvailable { get; }
        bool IsProgressBarAvailable { get; }
    }
}
