/*
 * Horse race info provider that also serves as a module and skin info provider.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Models;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    interface IHorseRaceInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        HorseRaceInfoModel InfoModel { get; }
        HorseRaceGameModel GameModel { get; }

        /// <summary>
        /// Unlike the two models, the config can be replaced through a setter.
        /// </summary>
        HorseRaceConfig Config { get; set; }
    }
}
