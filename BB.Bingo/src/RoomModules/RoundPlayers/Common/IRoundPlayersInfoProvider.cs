/*
 * Module info for round players, which also carries skin info, exposing the current online players
 * model and a configuration that callers may replace through its setter.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;

namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    internal interface IRoundPlayersInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        /// <summary>
        /// Информация об онлайн игроках.
        /// </summary>
        RoundPlayersInfoModel InfoModel { get; }

        /// <summary>
        /// Конфигурация.
        /// </summary>
        RoundPlayersConfig Config { get; set; }
    }
}
