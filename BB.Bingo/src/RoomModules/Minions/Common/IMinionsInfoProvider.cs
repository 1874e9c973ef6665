/*
 * Declares a module and skin info provider with read-only info, round and summary models and a
 * settable minions config.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Minions.Common.Models;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal interface IMinionsInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        MinionsInfoModel InfoModel { get; }
        
        MinionsRoundModel RoundModel { get; }
        
        MinionsSummaryModel SummaryModel { get; }
        
        MinionsConfig Config { get; set; }
    }
}
