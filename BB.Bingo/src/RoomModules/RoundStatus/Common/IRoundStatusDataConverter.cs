using BB.Bingo.RoomModules.RoundStatus.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    /// <summary>
    /// Maps the round status DTO into the info model and into a big win type.
    /// </summary>
    internal interface IRoundStatusDataConverter
    {
        /// <summary>
        /// Конвертирует Dto в информационную модель комнаты.
        /// </summary>
        /// <param name="dto">Объект Dto.</param>
        RoundStatusInfoModel ToInfoModel(RoundStatusDto dto);

        /// <summary>
        /// Конвертирует Dto в размер большого выигрыша.
        /// </summary>
        /// <param name="dto">Объект Dto.</param>
        BigWinType ToBigWinType(RoundStatusDto dto);
    }
}
