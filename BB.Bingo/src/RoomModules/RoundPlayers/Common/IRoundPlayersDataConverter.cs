using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    /// <summary>
    /// Maps server DTOs and user data into the models of the online players module.
    /// ToDefaultWinnerModel produces a winner with a static position.
    /// </summary>
    internal interface IRoundPlayersDataConverter
    {
        /// <summary>
        /// Конвертирует Dto в информационную модель онлайн игроков.
        /// </summary>
        /// <param name="dto">Объект Dto.</param>
        RoundPlayersInfoModel ToInfoModel(RoundPlayersDto dto);

        /// <summary>
        /// Конвертирует данные игрока в модель игрока.
        /// </summary>
        /// <param name="dataModel">Модель данных игрока.</param>
        PlayerModel ToPlayerModel(BingoUserDataModel dataModel);

        /// <summary>
        /// Конвертирует данные игрока в победителя со статической позицией.
        /// </summary>
        PlayerModel ToDefaultWinnerModel(BingoWinnerUserDataModel dataModel);
    }
}
