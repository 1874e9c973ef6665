using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.RoundStatus.Common.Models;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    /// <summary>
    /// Round status info together with its big win type. Config is settable and is assigned after
    /// it loads.
    /// </summary>
    internal interface IRoundStatusInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        /// <summary>
        /// Информация о статусе комнаты.
        /// </summary>
        RoundStatusInfoModel InfoModel { get; }

        /// <summary>
        /// Размер большого выигрыша.
        /// </summary>
        BigWinType BigWinType { get; }

        /// <summary>
        /// Конфигурация.
        /// </summary>
        RoundStatusConfig Config { get; set; }
    }
}
