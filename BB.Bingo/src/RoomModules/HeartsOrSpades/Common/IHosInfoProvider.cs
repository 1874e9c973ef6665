/*
 * Contract giving the Hearts or Spades info, minigame and round models and a flag for whether a
 * minigame is provided, over shared module and skin info.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    internal interface IHosInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        HosInfoModel InfoModel { get; }
        HosMinigameModel MinigameModel { get; }
        HosRoundModel RoundModel { get; }

        bool IsMinigameProvided { get; }
    }
}
